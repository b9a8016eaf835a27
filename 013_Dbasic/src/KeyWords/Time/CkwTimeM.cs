/*
 * Returns the current local minute, 0 to 59, without consuming any argument word. TzorCodeKatan
 * emits DateTime.Now.Minute as text with cul, or cast to double, according to rString.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.Time
{
    public class CkwTimeM : CkeyWords
    {


        public CkwTimeM(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new Dbasic.MethodReturn(place, DateTime.Now.Minute.ToString(CRunner.cul), 0);
        }
        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (rString)
            {
                data.Append("DateTime.Now.Minute.ToString(cul)");
            }
            else
            {
                data.Append("(double)DateTime.Now.Minute");
            }
        }
    }
}
