/*
 * Implements ArrayLen. It returns the length of one dimension of an array. The optional second
 * argument is a 1-based dimension that defaults to 1. Method evaluates the arguments directly, and
 * TzorCodeKatan emits a GetLength call with the index shifted to 0-based.
 */
namespace Dbasic.KeyWords {
    using System;

    public class CkwArrayLen : CkeyWords {
        public CkwArrayLen(CRunner CRunner) : base(CRunner) { }
        public override MethodReturn Method(Place place, ref Locals locals) {
            // The array is evaluated and then taken from CRunner.returnObject.
            place.WordI++; RunReturn retArray = CRunner.RunCode(place, true, true, ref locals); place = retArray.place; Array a = (Array)CRunner.returnObject;
            int Dimension = 1;
            // A comma after the array means a dimension argument follows. Without one, Dimension
            // stays 1.
            if(CRunner.nextWord(false, ref place).Value == ",") {
                place.WordI++;
                retArray = new RunReturn();
                retArray = CRunner.RunCode(place, false, true, ref locals); place = retArray.place;
                Dimension = (Int32)retArray.vDouble;
            }
            place.WordI++;
            // Script dimensions start at 1 and GetLength starts at 0, so ArrayLen(a, 2) reads
            // a.GetLength(1).
            return new MethodReturn(place, a.GetLength(Dimension - 1).ToString(Dbasic.CRunner.cul), 0);
        }

        public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString) {
            place.WordI++;
            using(new ForceObject()) {

                if(!rString)
                    data.Append("(double)");
                data.Append("((Array)(");
                CMesharsher.TzorCode(ref place, true, data);
                data.Append(")).GetLength(");
                // With a dimension argument d the emitted index is (int)(d-1). Otherwise the index
                // is the literal 0, which matches the interpreter's default of 1.
                if(CRunner.nextWord(false, ref place).Value == ",") {
                    place.WordI++;
                    data.Append("(int)(");
                    CMesharsher.TzorCode(ref place, false, data);
                    data.Append("-1)");
                } else {
                    data.Append("0");
                }
                data.Append(")");
                if(rString)
                    data.Append(".ToString(cul)");
            }
            place.WordI++;
        }
    }
}
