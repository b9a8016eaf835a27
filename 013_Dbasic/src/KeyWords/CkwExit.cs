/*
 * Ends a loop: Method raises CRunner.blnExitFlag, which CkwDo checks after each pass and then
 * clears, and generated code uses a plain break.
 */
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords
{
	public class CkwExit:CkeyWords
	{
		public CkwExit(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			CRunner.blnExitFlag=true;
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			data.Append("break");
		}
	}
}
