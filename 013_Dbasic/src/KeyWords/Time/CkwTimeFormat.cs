/*
 * Sets the shared time format used by the other time keywords: Method stores the evaluated string
 * in CRunner.timeFormat. TzorCodeKatan emits an assignment to timeFormat in the generated code.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeFormat : CkeyWords
    {


        public CkwTimeFormat(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            place.WordI++; 
            // Capital M, S and T are lowered, so "HH:MM:SS" is stored as "HH:mm:ss". In .NET
            // format strings these letters then mean minutes, seconds and the AM/PM designator.
            CRunner.timeFormat = att.vString.Replace("M", "m").Replace("S", "s").Replace("T", "t");
            return new Dbasic.MethodReturn(place);

        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            data.Append("timeFormat = (");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(").Replace(\"M\",\"m\").Replace(\"S\",\"s\").Replace(\"T\",\"t\")");
            place.WordI++;
        }
    }
}
