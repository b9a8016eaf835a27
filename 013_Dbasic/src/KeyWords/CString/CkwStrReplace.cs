/*
 * Implements a string replace keyword with three string arguments: source, text to find and
 * replacement. Method evaluates them in order, advancing place one word after each, and returns
 * source.Replace(find, replacement). TzorCodeKatan writes the same call as C# source, inside
 * Double.Parse(...,cul) when a numeric result is requested.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
    public class CkwStrReplace : CkeyWords
    {
        public CkwStrReplace(CRunner CRunner) : base(CRunner)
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
            place.WordI++;
            string sVal2;
            sVal2 = att.vString; 
            att = CRunner.RunCode(place, true, true, ref locals); 
            place = att.place;
            place.WordI++;
            string sVal3;
            sVal3 = att.vString; 
            // Every occurrence is replaced using ordinal matching, so "a-b-c" with "-" and "+"
            // gives "a+b+c". String.Replace throws on an empty find text, and a null replacement
            // deletes the matches.
            return new Dbasic.MethodReturn(place, sVal.Replace(sVal2, sVal3), 0);
        }

        public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
        {
            place.WordI++; 
            if (!rString)
            {
                data.Append("Double.Parse(");
            }

            data.Append("(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            place.WordI++;
            data.Append(").Replace(");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            place.WordI++;
            data.Append(",");
            CRunner.CMesharsher.TzorCode(ref place, true, data, true); 
            data.Append(")");
            if (!rString)
            {
                data.Append(",cul)");
            }

            place.WordI++;
        }
    }
}
