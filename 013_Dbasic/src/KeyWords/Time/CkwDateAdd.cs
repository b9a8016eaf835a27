/*
 * Implements DateAdd. It adds whole years, then months, then days to a tick count and returns the
 * new tick count. Method evaluates the four arguments in order, and TzorCodeKatan emits one
 * chained DateTime expression.
 */
namespace Dbasic.KeyWords.Time {

    public class CkwDateAdd : CkeyWords {
        public CkwDateAdd(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // Each increment steps over the opening parenthesis or the comma before an argument.
            // Every argument after the ticks is truncated to int.
            place.WordI++; RunReturn ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; long iTicks = (long)ret.vDouble;
            place.WordI++; ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; int iYears = (int)ret.vDouble;
            place.WordI++; ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; int iMonths = (int)ret.vDouble;
            place.WordI++; ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; int iDays = (int)ret.vDouble;
            place.WordI++;
            System.DateTime dt = new System.DateTime(iTicks);
            // The order matters because AddMonths clamps to the end of the month. January 31 plus
            // one month gives February 28 or 29, and any days are added after that.
            dt = dt.AddYears(iYears); dt = dt.AddMonths(iMonths); dt = dt.AddDays(iDays);
            return new MethodReturn(place, dt.Ticks.ToString(Dbasic.CRunner.cul), 0);
        }
        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            // In a numeric context the whole expression is cast to double. Otherwise .Ticks is
            // followed by .ToString(cul).
            if(!rString)
                data.Append("(double)");
            data.Append("(new DateTime((long)(");
            place.WordI++;
            CMesharsher.TzorCode(ref place, false, data);
            data.Append(")).AddYears((int)(");
            place.WordI++;
            CMesharsher.TzorCode(ref place, false, data);
            data.Append(")).AddMonths((int)(");
            place.WordI++;
            CMesharsher.TzorCode(ref place, false, data);
            data.Append(")).AddDays(");
            place.WordI++;
            CMesharsher.TzorCode(ref place, false, data);
            data.Append(")).Ticks");
            if(rString)
                data.Append(".ToString(cul)");
            place.WordI++;
        }
    }
}
