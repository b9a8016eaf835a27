/*
 * Implements a string split keyword: Method splits the first string argument on the characters of
 * the second. It stores the resulting array in CRunner.returnObject and returns an empty string as
 * the ordinary value. TzorCodeKatan emits the Split call and sets CMesharsher.objectType to
 * "String[]".
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrSplit : CkeyWords
    {
        public CkwStrSplit(CRunner CRunner): base(CRunner)
        {
            
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            String sVal = att.vString;
            place.WordI++;
            att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            string sVal2;
            sVal2 = att.vString; 
            place.WordI++;
            // Each character counts as its own delimiter, so "a,b;c" split on ",;" gives a, b and
            // c. Adjacent delimiters give empty entries: "a,,b" on "," yields a, an empty string
            // and b.
            CRunner.returnObject = sVal.Split(sVal2.ToCharArray()); 
            return new Dbasic.MethodReturn(place, "", 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++;
            data.Append("(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            data.Append(").Split((");
            place.WordI++;
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            data.Append(").ToCharArray())");
            place.WordI++;
            CRunner.CMesharsher.objectType = "String[]";
        }

    }
}
