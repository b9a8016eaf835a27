/*
 * Offsets a tick count: it takes four numbers, a starting tick count and three amounts, and
 * returns the shifted tick count. Method evaluates them in order with CRunner.RunCode, advancing
 * place one word after each. TzorCodeKatan emits the same chain of DateTime calls, cast to double
 * or converted to text according to rString.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeAdd : CkeyWords
    {


        public CkwTimeAdd(CRunner CRunner) : base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            long Ticks;
            Ticks = (long)att.vDouble; 
            place.WordI++; 
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            double Days;
            Days = att.vDouble; 
            place.WordI++; 
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            double Hours;
            Hours = att.vDouble; 
            place.WordI++; 
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            double Minutes;
            Minutes = att.vDouble; 
            place.WordI++; 
            // Whatever the local names say, the second, third and fourth arguments are added as
            // hours, minutes and seconds. For example, ticks 0 with 1, 30 and 15 gives 1:30:15,
            // which is 54150000000 ticks.
            DateTime time = new DateTime(Ticks).AddHours(Days).AddMinutes(Hours).AddSeconds(Minutes);
            return new Dbasic.MethodReturn(place, time.Ticks.ToString(CRunner.cul), 0);

        }
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            // Fractional or negative amounts are accepted by the Add methods, but a result outside
            // DateTime's range throws. The numeric form casts the resulting long Ticks to double.
            if (!rString)
            {
                data.Append("(double)");
            }
            data.Append("(new DateTime((long)(");
            place.WordI++;
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append(")).AddHours(");
            place.WordI++;
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append(").AddMinutes(");
            place.WordI++;
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append(").AddSeconds(");
            place.WordI++;
            CRunner.CMesharsher.TzorCode(ref place, false, data, true);
            data.Append(")).Ticks");
            if (rString)
            {
                data.Append(".ToString(cul)");
            }
            place.WordI++;
        }
    }
}
