/*
 * Returns the runner's scale factor CRunner.scaleX to script code as both text and a number. In
 * translated C# it emits scaleX either cast to double or formatted with cul, depending on whether
 * a string is wanted.
 */
namespace Dbasic.KeyWords
{
    using Dbasic;
    using System.Text;

    public class CkwScreenScaleX : CkeyWords
    {
        public CkwScreenScaleX(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, CRunner.scaleX.ToString(CRunner.cul), CRunner.scaleX);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!rString)
                data.Append("(double)scaleX");
            else
                data.Append("scaleX.ToString(cul)");
        }
    }
}
