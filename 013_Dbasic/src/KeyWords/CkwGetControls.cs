/*
 * Collects the full names of controls into a string array left in CRunner.returnObject. With an
 * empty argument it lists every entry in CRunner.htControls. Otherwise it resolves the named
 * control against the current line's page and lists the children of a Windows Forms Control or the
 * items of a Menu. The keyword's own return value is an empty string, so the array can be reached
 * only through returnObject. TzorCodeKatan instead emits a call to Other.GetControls with the
 * module name and sets CMesharsher.objectType to String[].
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
	public class CkwGetControls : CkeyWords
	{
		public CkwGetControls(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn formR = CRunner.RunCode(place, true, true, ref locals);
			place = formR.place;

			place.WordI++;

			string[] names = null;
			string pageName;

			// The page of the current line supplies the context that FixRuntimeControlName uses to
			// resolve the name given in the argument.
			Line CurL = (Line)CRunner.lines[place.LineI];
			pageName = CurL.page.nameToLower;

			// An empty argument means no container was named, so every registered control is
			// returned, in the enumeration order of htControls.
			if (formR.vString == "")
			{
				names = new string[CRunner.htControls.Count];
				int nameI = 0;
				foreach (System.Collections.DictionaryEntry entry in CRunner.htControls)
				{
					names[nameI++] = CRunner.ReturnFullName(entry.Key.ToString());
				}
			}
			else
			{
				// The name is lower-cased before the lookup, so "Form1" and "form1" resolve to the
				// same entry.
				WrapControl wrapC = (WrapControl)CRunner.htControls[CRunner.FixRuntimeControlName(formR.vString.ToLower(CRunner.cul), pageName)];

				if (wrapC.control is System.Windows.Forms.Control)
				{
					System.Windows.Forms.Control control = (System.Windows.Forms.Control)wrapC.control;
					// The array is sized to all children, but only children implementing
					// IEnhancedControl are written, so any slots after the last one written remain
					// null.
					names = new string[control.Controls.Count];
					int nameI = 0;
					foreach (Control child in control.Controls)
					{
						if (child is IEnhancedControl)
							names[nameI++] = CRunner.ReturnFullName(((IEnhancedControl)child).propName);
					}
				}
				else if (wrapC.control is Menu)
				{
					Menu control = (Menu)wrapC.control;
					names = new string[control.MenuItems.Count];
					int nameI = 0;
					foreach (MenuItem child in control.MenuItems)
					{
						if (child is IEnhancedControl)
							names[nameI++] = CRunner.ReturnFullName(((IEnhancedControl)child).propName);
					}
				}
			}

			CRunner.returnObject = names;
			return new MethodReturn(place, "", 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Other.GetControls(\"" + CRunner.GetModuleName(ref place) + "\",");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			data.Append(")");
			// Tells the generator that this emitted expression yields a string array.
			CRunner.CMesharsher.objectType = "String[]";
			place.WordI++;
		}
	}
}
