/*
 * Tests whether evaluating an argument left CRunner.returnObject null and returns lower-case
 * "true" or "false". TzorCodeKatan emits a null comparison on the argument's generated code, which
 * is produced while a ForceObject instance is alive.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords
{
	public class CkwIsNull : CkeyWords
	{
		public CkwIsNull(CRunner CRunner)
			: base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;
			// Only the Place from this evaluation is kept; the test reads the object the
			// evaluation left in returnObject, not its string value.
			place = CRunner.RunCode(place, true, true, ref locals).place;
			place.WordI++;
			return new MethodReturn(place, (CRunner.returnObject == null).ToString(CRunner.cul).ToLower(CRunner.cul), 0);
		}
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			data.Append("(");
			place.WordI++;

			// The ForceObject is disposed as soon as the argument's code has been emitted, so it
			// affects only that argument.
			using (new ForceObject())
				CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			data.Append(" == null).ToString(cul).ToLower(cul)");
			place.WordI++;
		}
	}
}
