/*
 * Formats a number with a format string. Method evaluates a numeric argument and then a string
 * argument, lower-cases the format, and chooses an integer or a double formatting path by its
 * first character. TzorCodeKatan emits one C# expression that makes the same choice at run time
 * through a temporary variable it registers in CMesharsher.htLocals.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CString
{
	public class CkwFormat : CkeyWords
	{
		public CkwFormat(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			RunReturn numberR = CRunner.RunCode(place, false, true, ref locals);
			place = numberR.place;
			double number = numberR.vDouble;
			place.WordI++;

			RunReturn formatR = CRunner.RunCode(place, true, true, ref locals);
			place = formatR.place;
			// Lower-casing lets "D2" and "d2" take the same path; the format string must be
			// non-empty because its first character is read next.
			string format = formatR.vString.ToLower(CRunner.cul);
			place.WordI++;

			// Standard "d" formats apply only to integers, so the number is cast to int first,
			// which truncates: 7.9 with "d3" gives "007".
			if (format[0] == 'd')
				return new MethodReturn(place, ((int)number).ToString(format, CRunner.cul), 0);
			else
				return new MethodReturn(place, number.ToString(format, CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			string name = "t_" + place.LineI.ToString(CRunner.cul);
			while (CRunner.CMesharsher.htLocals.Contains(name))
				name += "s";
			CRunner.CMesharsher.htLocals.Add(name, 0);

			StringBuilder format = new StringBuilder();
			// The StringBuilder named format collects the code for the number argument; this text
			// is written twice in the emitted expression, once for each branch.
			CRunner.CMesharsher.TzorCode(ref place, false, format, true);
			place.WordI++;
			if (!rString)
				data.Append("double.Parse(");
			data.Append("((" + name + "=(");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			// The emitted code assigns the lower-cased format to the temporary, tests its first
			// character, and formats either the double or its int cast.
			data.Append(").ToLower(cul))[0] != 'd'?(" + format.ToString() + ").ToString(" + name + ",cul):((int)(" + format.ToString() + ")).ToString(" + name + ",cul))");
			place.WordI++;
			if (!rString)
				data.Append(",cul)");
		}
	}
}
