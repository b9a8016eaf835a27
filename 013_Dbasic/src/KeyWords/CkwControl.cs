/*
 * Implements Control. It resolves a control by a name computed at run time within the current
 * module and then reads or sets one of its properties. The interpreter hands the rest of the
 * statement to the control's own Run. The compiler either uses an explicit type argument, which
 * must be a known KnownRTC entry, or falls back to properties shared by all controls. A getType
 * flag, derived from the words before the keyword, goes to both paths.
 */
namespace Dbasic.KeyWords {
    using System;
    using System.Windows.Forms;
    using Dbasic.KeyWords.CMath;

    public class CkwControl : CkeyWords {
        public CkwControl(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++;
            // func records where the name argument starts. It is used below to inspect the words
            // that precede the keyword.
            int func = place.WordI;
            RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
            // The name is lowercased and fixed against the module of the page the current line
            // belongs to, then looked up in htControls.
            Dbasic.Controls.CControls c; string iName = Dbasic.CRunner.FixRuntimeControlName(ret.vString.ToLower(Dbasic.CRunner.cul), ((Line)CRunner.lines[place.LineI]).page.nameToLower);
            c = ((WrapControl)CRunner.htControls[iName]).cControl;
            // An optional type argument is skipped here by jumping over the comma and the type
            // word. The interpreter dispatches on the control's actual class.
            if(CRunner.nextWord(true, ref place).Value == ",") place.WordI += 2;
            // getType is true when func is 1 or when the word at func - 2 has KeyWord 5 or is then
            // or else.
            bool getType = (func == 1) ? true : (GetWord(place.LineI, func - 2).KeyWord == 5 || GetWord(place.LineI, func - 2).Value == "then" || GetWord(place.LineI, func - 2).Value == "else") ? true : false;
            MethodReturn tReturn = c.Run(iName, place, getType, ref locals);
            return tReturn;
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            int func = place.WordI;
            System.Text.StringBuilder rec1 = new System.Text.StringBuilder();
            // rec1 holds the emitted key expression: "_" plus the fixed, lowercased name. It is
            // reused in every cast built below.
            rec1.Append("\"_\"+Other.FixRuntimeControlName(");
            CMesharsher.TzorCode(ref place, true, rec1);
            rec1.Append(",\"" + CRunner.GetModuleName(ref place) + "\").ToLower(cul)");

            string FuncType = "";
            // An optional second argument names the control type. It is lowercased so it can be
            // matched against htObjectsType.
            if(CRunner.nextWord(true, ref place).Value == ",") {
                FuncType = CRunner.nextWord(true, ref place).Value.ToLower(Dbasic.CRunner.cul);
                place.WordI++;
            }
            bool getType = (func == 1) ? true : (GetWord(place.LineI, func - 2).KeyWord == 5 || GetWord(place.LineI, func - 2).Value == "then" || GetWord(place.LineI, func - 2).Value == "else") ? true : false;
            if(FuncType != "") {
                FuncType = Dbasic.CRunner.UnfixModuleNames(FuncType);
                // An unknown type is rejected with a message listing every htObjectsType key whose
                // value is a KnownRTC.
                if(!CMesharsher.htObjectsType.Contains(FuncType)) {
                    string sMsg = "\r\n";
                    foreach(System.Collections.DictionaryEntry x in CMesharsher.htObjectsType)
                        if(x.Value is KnownRTC)
                            sMsg += x.Key + "\r\n";
                    throw new Exception("Invalid type: " + FuncType + "\r\nType can be:" + sMsg);
                }
                KnownRTC kControl = (KnownRTC)CMesharsher.htObjectsType[FuncType];
                // s2 is the emitted cast expression. It is registered in htControls and
                // htObjectsType under that text so that TzorProperty can resolve it like a named
                // control.
                string s2 = "((" + kControl.Type + ")htControls[" + rec1.ToString() + "])";
                Dbasic.Other.CClassInfo cInfo = (Dbasic.Other.CClassInfo)CRunner.htClassInfo[FuncType];
                Dbasic.Other.SWrapObject iwObject = new Dbasic.Other.SWrapObject();
                iwObject.ClassInfo = cInfo;
                iwObject.Object = null;
                // Each entry is removed before it is added because Hashtable.Add throws on a
                // duplicate key, and the same expression can occur again.
                CRunner.htControls.Remove(s2);
                CRunner.htControls.Add(s2, new WrapControl(iwObject, null));
                CMesharsher.htObjectsType.Remove(s2);
                CMesharsher.htObjectsType.Add(s2, kControl.Type);
                kControl.Class.TzorProperty(data, ref place, rString, s2, getType);
            } else {
                // Without a type, the word after the closing parenthesis must name a property in
                // htSharedProperties. Any other property cannot be resolved at compile time.
                place.WordI++;
                string sProp = CRunner.nextWord(true, ref place).Value;
                if(!CRunner.htSharedProperties.Contains(sProp))
                    throw new Exception("Unknown control type. Use Control(Name,Type) instead.");
                // When getType is set, one more word is skipped before the shared property code is
                // emitted.
                if(getType) place.WordI++;
                System.Text.StringBuilder rec3 = new System.Text.StringBuilder();
                {
                    // Shared properties are emitted against a plain Control cast of the htControls
                    // entry.
                    string iCrunnerLike = "((Control)htControls[" + rec1.ToString() + "])";
                    CMesharsher.SharedProperties(sProp, rec3, ref place, rString, iCrunnerLike, getType);
                    data.Append(rec3.ToString());
                }
            }
        }
    }
}
