/*
 * A keyword that hands both execution and code generation to its own CkwSender instance, asking it
 * for the full name: MethodHelper is called with true, and TzorHelper with "ReturnFullName".
 */
using System.Text;

namespace Dbasic.KeyWords
{
	public class CkwSenderFullName : CkeyWords
	{
		private CkwSender CkwSender;

		public CkwSenderFullName(CRunner CRunner)
			: base(CRunner)
		{
			this.CkwSender = new CkwSender(CRunner);
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return this.CkwSender.MethodHelper(place, ref locals, true);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			this.CkwSender.TzorHelper(data, ref place, rString, "ReturnFullName");
		}
	}
}
