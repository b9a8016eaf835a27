namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Summary description for EnhancedTimer.
	/// </summary>
	public class CEnhancedTimer : System.Windows.Forms.Timer, IEnhancedControl
	{
		/// <summary>
		/// Left null until assigned, so propName returns null.
		/// </summary>
		public string name;

		public CEnhancedTimer()
		{
		}

		#region IEnhancedControl Members

		public string propName {
			get {
				return this.name;
			}
		} // propName

		#endregion
	} // CEnhancedTimer
} // Dbasic.EnhancedControls
