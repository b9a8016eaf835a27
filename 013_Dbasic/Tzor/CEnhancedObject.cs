// Stand-in: the compiled program's link to the objects of the libraries it includes.
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace Dbasic
{
	/// <summary>
	/// A library object raises its events with sender = { the object, the event's name }; the sub
	/// run is the object's name + "_" + the event's name.
	/// </summary>
	public class CEnhancedObject
	{
		/// <summary>
		/// Each object's name, by object.
		/// </summary>
		public static Hashtable htShemotAzamim = new Hashtable();

		public static void MetapelEruim(object sender, EventArgs e)
		{
			if (CRunner.mainForm != null && CRunner.mainForm.InvokeRequired)
			{
				CRunner.mainForm.Invoke(new EventHandler(MetapelEruim), new object[] { sender, e });
				return;
			}
			object[] obj = (object[])sender;
			CRunner.RunSub((string)htShemotAzamim[obj[0]], "_" + ((string)obj[1]).ToLower(CRunner.cul));
		}

		/// <summary>
		/// Hooks the events of an object made at run time that have a sub.
		/// </summary>
		public static void AddEventsForUnknownControls(object o, string name)
		{
			foreach (EventInfo ei in o.GetType().GetEvents())
				if (CRunner.htSubs.Contains(name + "_" + ei.Name.ToLower(CRunner.cul)))
					ei.AddEventHandler(o, new EventHandler(MetapelEruim));
		}

		/// <summary>
		/// A control argument: a control, or the name of one in the module.
		/// </summary>
		public static object GetControlStringOrRef(string module, object o)
		{
			if (o is string)
				return CRunner.htControls["_" + Other.FixRuntimeControlName(((string)o).ToLower(CRunner.cul), module)];
			return o;
		}
	}
}
