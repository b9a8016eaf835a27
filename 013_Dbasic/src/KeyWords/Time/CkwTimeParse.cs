/*
 * Converts text to a tick count: Method evaluates one string, parses it exactly against
 * CRunner.timeFormat with CRunner.cul, and returns the ticks as text. TzorCodeKatan emits a call
 * to Other.DateTimeParse with the argument and timeFormat.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeParse : CkeyWords
    {


        public CkwTimeParse(CRunner CRunner) : base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            place.WordI++; 
            DateTime date;
            try
            {
                date = DateTime.ParseExact(att.vString, CRunner.timeFormat, CRunner.cul);
            }
            catch
            {
                date = new DateTime(0);
            }

            return new Dbasic.MethodReturn(place, date.Ticks.ToString(CRunner.cul), 0);

        }
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            data.Append("Other.DateTimeParse(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true);
            data.Append(",timeFormat)");
            if (rString)
            {
                data.Append(".ToString(cul)");
            }
            place.WordI++;
        }
    }
}
