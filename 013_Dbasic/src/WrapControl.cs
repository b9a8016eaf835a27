namespace Dbasic
{
	/// <summary>
	/// An entry of CRunner.htControls: the run-time object (a control, ArrayList, Hashtable, Stack,
	/// SWrapObject...) and the handler that runs its members.
	/// </summary>
	public class WrapControl
	{
		public object control;
		public Dbasic.Controls.CControls cControl;

		public WrapControl(object control, Dbasic.Controls.CControls cControl)
		{
			this.control = control;
			this.cControl = cControl;
		}
	}
}
