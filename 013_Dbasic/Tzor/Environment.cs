// Stand-in: the device environment that the Smartphone open dialog (OpenFileDialog.cs) starts from.
using System;

namespace Dbasic.EnhancedControls
{
	public class DeviceEnvironment
	{
		/// <summary>
		/// The user's documents folder ("My Documents" on the device).
		/// </summary>
		public static string Documents()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}
	}
}
