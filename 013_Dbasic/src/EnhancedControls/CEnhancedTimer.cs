namespace Dbasic.EnhancedControls
{
	/// <summary>
	/// Summary description for EnhancedTimer.
	/// </summary>
	public partial class CEnhancedTimer : System.Windows.Forms.Timer, IEnhancedControl
	{
		/// <summary>
		/// Left null until assigned, so propName returns null.
		/// </summary>
		public string name;

		public CEnhancedTimer()
		{
		}

		public CEnhancedTimer(CRunner runner) : this()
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
#if DESKTOP || DEVICE
	public partial class CEnhancedTimer : IEnabled
	{
		public void AddEvents()
		{
			CRunner.AddEvents(this, "tick");
		}
	}
#endif
} // Dbasic.EnhancedControls
