/*
 * Implements a substring keyword with three arguments: source text, start index and length. Method
 * evaluates them in order and, unlike a bare String.Substring, pads the source with spaces when
 * the requested range runs past its end. TzorCodeKatan instead emits a call to Other.SubString
 * with the same three arguments.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwSubString : CkeyWords
    {
        public CkwSubString(CRunner CRunner): base(CRunner)
        {
        }

        public override MethodReturn Method(Place place, ref Locals locals)
        {
            place.WordI++; 
            RunReturn att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            String sVal = att.vString;
            place.WordI++;
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            place.WordI++;
            int index;
            // Both numbers are truncated toward zero by the int casts.
            index = (int)att.vDouble; 
            att = CRunner.RunCode(place, false, true, ref locals); 
            place = att.place;
            place.WordI++;
            int length;
            length = (int)att.vDouble; 
            // Padding example: "abc" with index 1 and length 4 needs 5 characters, so two spaces
            // are appended and the result is "bc  ". A negative index or length still makes
            // Substring throw.
            if (index + length > sVal.Length)
            {
                string suffix = new String(' ', index + length - sVal.Length);
                sVal += suffix;
            }

            return new Dbasic.MethodReturn(place, sVal.Substring(index, length), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++; 
            if (!rString)
            {
                data.Append("Double.Parse(");
            }

            data.Append("Other.SubString(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            place.WordI++;
            data.Append(",(int)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true); 
            place.WordI++;
            data.Append("),(int)(");
            CRunner.CMesharsher.TzorCode(ref place, false, data, true); 
            data.Append("))");
            if (!rString)
            {
                data.Append(",cul)");
            }

            place.WordI++;
        }

	}
}
