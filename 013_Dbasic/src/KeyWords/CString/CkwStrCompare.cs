/*
 * Compares two strings with string.Compare under CRunner.cul and returns its negative, zero or
 * positive result. An optional third argument sets case handling: 0 means case-sensitive, while
 * any other value, or no third argument, ignores case. Method evaluates at run time, and
 * TzorCodeKatan emits the call.
 */
using Dbasic;

namespace Dbasic.KeyWords.CString
{
	/// <summary>
	/// Summary description for CkwStrCompare.
	/// </summary>
	public class CkwStrCompare : CkeyWords
	{
		public CkwStrCompare(CRunner CRunner)
			:base (CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);
			place = returnStruct.place;
			string strA = returnStruct.vString;
			place.WordI++;

			returnStruct = CRunner.RunCode(place, true, true, ref locals);
			string strB = returnStruct.vString;
			place = returnStruct.place;

			int result;

			//in case the method has 3 parameters
			Word nextWord = CRunner.nextWord(true, ref place);
			if (nextWord.Value == ",")
			{
				returnStruct = CRunner.RunCode(place, false, true, ref locals);
				place = returnStruct.place;
				place.WordI++;

				// For example, "apple" and "APPLE" compare as 0 when the flag is omitted or
				// nonzero, and as nonzero when the flag is 0.
				if (returnStruct.vDouble == 0)
					result = string.Compare(strA, strB, false, CRunner.cul);
				else
					result = string.Compare(strA, strB, true, CRunner.cul);
			}
			else
				result = string.Compare(strA, strB, true, CRunner.cul);

			return new MethodReturn(place, result.ToString(CRunner.cul), 0);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;

			// The (double) cast lets the int result be used in numeric expressions.
			if (!rString)
				data.Append("(double)");
			data.Append("string.Compare(");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++;
			data.Append(",");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			data.Append(",");

			//in case it's a 3-parameter method
			Word nextWord = CRunner.nextWord(true, ref place);
			// The flag is chosen from the token text during generation. Only a literal 0 gives
			// false; any other token, even a variable, gives true.
			if (nextWord.Value == ",")
			{
				nextWord = CRunner.nextWord(true, ref place);
				if (nextWord.Value == "0")
					data.Append("false,cul)");
				else
					data.Append("true,cul)");

				place.WordI++;
			}
			else
				data.Append("true,cul)");

			if (rString)
				data.Append(".ToString(cul)");
		}
	}
}
