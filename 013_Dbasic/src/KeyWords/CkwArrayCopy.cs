/*
 * Implements ArrayCopy. The script gives its arguments as source, source index, length,
 * destination and destination index, and both paths map them onto Array.Copy. The interpreter
 * evaluates each argument in that order. The compiler reorders the emitted text so that length
 * comes last.
 */
namespace Dbasic.KeyWords {
    using System;

    public class CkwArrayCopy : CkeyWords {
        public CkwArrayCopy(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // Array arguments are run in string mode, but the array itself is taken from
            // CRunner.returnObject and not from the RunReturn. Each later increment steps over the
            // comma before the next argument.
            place.WordI++; RunReturn ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place; Array SourceArray = (Array)CRunner.returnObject;
            place.WordI++; ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; Int32 SourceIndex = (Int32)ret.vDouble;
            place.WordI++; ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; Int32 Length = (Int32)ret.vDouble;
            place.WordI++; ret = CRunner.RunCode(place, true, true, ref locals); place = ret.place; Array DestinationArray = (Array)CRunner.returnObject;
            place.WordI++; ret = CRunner.RunCode(place, false, true, ref locals); place = ret.place; Int32 DestinationIndex = (Int32)ret.vDouble;
            place.WordI++;
            // Array.Copy takes length last, so the call Copy(src, 1, 3, dst, 0) copies src[1..3]
            // into dst[0..2].
            Array.Copy(SourceArray, SourceIndex, DestinationArray, DestinationIndex, Length);
            return new MethodReturn(place);
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            data.Append("Array.Copy((Array)(");
            System.Text.StringBuilder rec1;
            // Array arguments are emitted inside a ForceObject scope.
            using(new ForceObject()) {
                CMesharsher.TzorCode(ref place, true, data);
            }
            place.WordI++;
            data.Append("),(int)(");
            CMesharsher.TzorCode(ref place, false, data);
            place.WordI++;
            // Length is the third script argument but the last parameter of Array.Copy. It is
            // therefore emitted into rec1 and appended after the destination index.
            rec1 = new System.Text.StringBuilder();
            CMesharsher.TzorCode(ref place, false, rec1);
            place.WordI++;
            data.Append("),(Array)(");
            using(new ForceObject()) {
                CMesharsher.TzorCode(ref place, true, data);
            }
            place.WordI++;
            data.Append("),(int)(");
            CMesharsher.TzorCode(ref place, false, data);
            data.Append("),(int)(" + rec1.ToString() + "))");
            place.WordI++;
        }
    }
}
