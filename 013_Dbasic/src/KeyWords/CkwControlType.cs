/*
 * Implements ControlType. It returns a readable type name for a named control in the current
 * module. The interpreter works the name out itself, and generated code calls Other.ControlType
 * with the module name and the evaluated control name.
 */
namespace Dbasic.KeyWords {

    public class CkwControlType : CkeyWords {
        public CkwControlType(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
            place.WordI++;
            string module = ((Line)CRunner.lines[place.LineI]).page.nameToLower;
            // Name resolution matches Control: the name is lowercased and fixed against the
            // current page's module.
            WrapControl wrap = (WrapControl)CRunner.htControls[Dbasic.CRunner.FixRuntimeControlName(ret.vString.ToLower(Dbasic.CRunner.cul), module)];
            string type = null;
            // Wrapped objects report either "Uninitialized object" or the full type name of the
            // object they hold.
            if(wrap.control is Dbasic.Other.SWrapObject) {
                if(((Dbasic.Other.SWrapObject)wrap.control).Object == null)
                    type = "Uninitialized object";
                else
                    type = ((Dbasic.Other.SWrapObject)wrap.control).Object.GetType().ToString();
            } else {
                type = wrap.control.GetType().ToString();
                // The search for "Enhanced" starts at index 10. The text after it, which is 8
                // characters long, becomes the name, so a type ending in EnhancedButton reports
                // "Button".
                int i = type.IndexOf("Enhanced", 10);
                if(i > -1) {
                    type = type.Substring(i + 8);
                    // Three short names are mapped to their keyword names: Combo to ComboBox,
                    // DateTime to Calendar and Menu to MenuItem.
                    if(type == "Combo")
                        type = "ComboBox";
                    else if(type == "DateTime")
                        type = "Calendar";
                    else if(type == "Menu")
                        type = "MenuItem";
                }
            }
            return new MethodReturn(place, type, 0);
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("Other.ControlType(\"" + CRunner.GetModuleName(ref place) + "\",");
            CMesharsher.TzorCode(ref place, true, data);
            data.Append(")");
            place.WordI++;
        }
    }
}
