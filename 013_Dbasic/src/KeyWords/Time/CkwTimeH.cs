/*
 * Returns the current local hour, 0 to 23, without reading any argument, so place comes back
 * unchanged. TzorCodeKatan emits DateTime.Now.Hour as text with cul, or cast to double, according
 * to rString.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeH: CkeyWords
    {


        public CkwTimeH(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new Dbasic.MethodReturn(place, DateTime.Now.Hour.ToString(CRunner.cul), 0);
        }
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (rString)
            {
                data.Append("DateTime.Now.Hour.ToString(cul)");
            }
            else
            {
                data.Append("(double)DateTime.Now.Hour");
            }
        }
    }
}
