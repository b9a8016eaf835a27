/*
 * Implements CallSub. It calls a sub whose name is computed at run time. The name is resolved
 * through FixRuntimeControlName against the caller's module and then looked up in htSubs. The
 * interpreter binds the arguments as string locals and runs the sub through StartSub. The compiler
 * counts the arguments ahead of time and invokes a stored delegate of the matching arity.
 */
namespace Dbasic.KeyWords {
    using System;

    public class CkwCallSub : CkeyWords {
        public CkwCallSub(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            place.WordI++; RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
            System.Collections.Hashtable newLocals = new System.Collections.Hashtable();
            Place sub;
            try {
                // Any failure in the lookup or in the cast to Place is replaced by a message that
                // hints at a missing module prefix.
                sub = (Place)CRunner.htSubs[Dbasic.CRunner.FixRuntimeControlName(ret.vString.ToLower(Dbasic.CRunner.cul), CRunner.GetModuleName(ref place))];
            } catch {
                throw new Exception("Sub " + ret.vString + " was not found. Did you forget the module prefix?");
            }
            // The sub's declaration line is read from its second word. A negative KeyWord there
            // encodes the parameter count, so -2 means two parameters.
            Word w2 = (Word)((Line)CRunner.lines[sub.LineI]).words[1];
            int subWord = 1;
            if(w2.KeyWord < 0) {
                for(int i = 0; i < -w2.KeyWord; i++) {
                    place.WordI++;
                    ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place;
                    Word w = (Word)((Line)CRunner.lines[sub.LineI]).words[++subWord];
                    // The arguments bind positionally to parameter names taken from declaration
                    // words 2, 3 and onward. Each value is stored as its string form.
                    newLocals.Add(w.Value, ret.vString);
                }
                place.WordI++;
            } else
                place.WordI++;
            // Stepping past the closing parenthesis must stay inside the current line. Otherwise
            // the call is rejected as having missing parameters.
            if(place.WordI >= ((Line)CRunner.lines[place.LineI]).words.Count)
                throw new Exception("Missing parameters.");
            return new MethodReturn(place, CRunner.StartSub(sub, newLocals));
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            Word w;
            Place subPlace = place;
            int par = 1, qty = 0;
            // A copy of place is scanned so the real position does not move. The scan counts
            // commas at depth 1 until the parentheses close and skips Mahrozet words. For example,
            // CallSub("Main", a, b) gives qty 2.
            while(par > 0) {
                w = CRunner.nextWord(true, ref subPlace);
                if(w.sugMila == Word.SugMila.Mahrozet) continue;
                if(w.Value == "(")
                    par++;
                else if(w.Value == ")")
                    par--;
                else if(par == 1 && w.Value == ",")
                    qty++;
            }
            if(qty > 3) throw new Exception("Can't jump to subs with more than 3 arguments.");
            // The emitted code casts the htSubs entry to the delegate type del followed by qty,
            // for example del2. The entry is keyed by "_" plus the fixed, lowercased name.
            data.Append("((del" + qty.ToString(Dbasic.CRunner.cul) + ") htSubs[\"_\"+Other.FixRuntimeControlName(");
            CMesharsher.TzorCode(ref place, true, data);
            data.Append(",\"" + CRunner.GetModuleName(ref place) + "\").ToLower(cul)])(");
            for(par = 0; par < qty; par++) {
                place.WordI++;
                if(par > 0) data.Append(",");
                CMesharsher.TzorCode(ref place, true, data);
            }
            place.WordI++;
            data.Append(")");
        }
    }
}
