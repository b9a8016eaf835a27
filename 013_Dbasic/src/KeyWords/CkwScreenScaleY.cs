/*
 * Returns the runner's scale factor CRunner.scaleY to script code as both text and a number. In
 * translated C# it emits scaleY either cast to double or formatted with cul, depending on whether
 * a string is wanted.
 */
namespace Dbasic.KeyWords
{
    using Dbasic;
    using System.Text;

    public class CkwScreenScaleY : CkeyWords
    {
        public CkwScreenScaleY(CRunner CRunner) : base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            return new MethodReturn(place, CRunner.scaleY.ToString(CRunner.cul), CRunner.scaleY);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            if (!rString)
                data.Append("(double)scaleY");
            else
                data.Append("scaleY.ToString(cul)");
        }
    }
}
