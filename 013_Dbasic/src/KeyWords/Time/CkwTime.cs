/*
 * Formats a tick count as text: Method evaluates one number, builds a DateTime from it and formats
 * it with CRunner.timeFormat and CRunner.cul. TzorCodeKatan emits the same expression using
 * timeFormat and cul in the generated code.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTime : CkeyWords
    {


        public CkwTime(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            // Fractional ticks are dropped by the cast. A negative count, or one beyond
            // DateTime.MaxValue, makes the DateTime constructor throw.
            long Ticks = (long)att.vDouble;
            place.WordI++; 
            DateTime time = new DateTime(Ticks);
            return new Dbasic.MethodReturn(place, time.ToString(CRunner.timeFormat, CRunner.cul), 0);

        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            data.Append("(new DateTime((long)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append("))).ToString(timeFormat,cul)");
            place.WordI++;
        }
    }
}
