/*
 * Binds an event of a control to an existing sub. The control name, event name and handler name
 * are read in that order, and htSubs maps control+"_"+event to the sub stored under the handler
 * name. At run time the control's AddRunTimeEvent hooks the event. The compile path emits an
 * AddRuntimeEvent call that resolves the names while the program runs.
 */
using Dbasic.Controls;
using Dbasic.Other;
using System;
using System.Text;

namespace Dbasic.KeyWords
{
    public class CkwAddEvent : CkeyWords
    {
        public CkwAddEvent(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++;
            RunReturn rt = CRunner.RunCode(place, STRING, true, ref locals);

            // Both control names pass through FixRuntimeControlName with the page name of the
            // current line.
            string sPage = ((Line)CRunner.lines[place.LineI]).page.nameToLower;

            string s = CRunner.FixRuntimeControlName(rt.vString.ToLower(CRunner.cul), sPage);
            place = rt.place;
            place.WordI++;
            string k = CRunner.UnfixModuleNames(CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul));
            place.WordI++;

            rt = CRunner.RunCode(place, STRING, true, ref locals);
            place = rt.place;

            string name = CRunner.FixRuntimeControlName(rt.vString.ToLower(CRunner.cul), sPage);
            place.WordI++;
#pragma warning disable 168
            CControls cc;
#pragma warning restore 168
            // For control "btn1" and event "click" the key is "btn1_click". An existing key is
            // only redirected, and AddRunTimeEvent runs only when the key is new, so each control
            // event is hooked once.
            if (CRunner.htSubs.Contains(s + "_" + k))
            {
                CRunner.htSubs[s + "_" + k] = CRunner.htSubs[name];
            }
            else
            {
                CRunner.htSubs.Add(s + "_" + k, CRunner.htSubs[name]);
                cc = ((WrapControl)CRunner.htControls[s]).cControl;
                cc.AddRunTimeEvent(((WrapControl)CRunner.htControls[s]).control, k);
            }

            return new MethodReturn(place);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;

            // The module name is taken once and written as a literal into both
            // FixRuntimeControlName calls.
            string module = "\""+CRunner.GetModuleName(ref place)+"\"";
            
            
            data.Append("AddRuntimeEvent(\"_\" + Other.FixRuntimeControlName(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append("," + module + "),");

            place.WordI++;
            data.Append("\"" + CRunner.UnfixModuleNames(CRunner.nextWord(true, ref place).Value.ToLower(CRunner.cul)) + "\",\"_\" + Other.FixRuntimeControlName(");
            place.WordI++;

            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append("," + module + " ))");

            place.WordI++;
        }
    }
}
