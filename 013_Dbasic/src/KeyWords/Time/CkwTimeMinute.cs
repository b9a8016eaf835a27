/*
 * Extracts the minute, 0 to 59, from a tick count: Method evaluates one number, builds a DateTime
 * from it and returns its Minute as text. TzorCodeKatan emits the same, cast to double or
 * formatted with cul according to rString.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeMinute : CkeyWords
    {


        public CkwTimeMinute(CRunner CRunner) : base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            // The cast drops fractional ticks. For example, 900000000 ticks is 90 seconds, so the
            // minute is 1; negative counts make the DateTime constructor throw.
            long Ticks = (long)att.vDouble;
            place.WordI++; 
            DateTime time = new DateTime(Ticks);
            return new Dbasic.MethodReturn(place, time.Minute.ToString(CRunner.cul), 0);

        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            if (!rString)
            {
                data.Append("(double)");
            }
            data.Append("(new DateTime((long)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append("))).Minute");
            if (rString)
            {
                data.Append(".ToString(cul)");
            }
            place.WordI++;
        }

	}
}
