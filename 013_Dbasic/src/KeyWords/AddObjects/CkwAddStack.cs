/*
 * Handles the keyword that creates a stack. Interpreting calls CRunner.CStack.addStack; code
 * generation calls CkwAddArrayList.AddRegularObject with type "Stack".
 */
using System.Text;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddStack : CkeyWords
	{
		public CkwAddStack(CRunner CRunner) : base(CRunner)
		{

		}


		#region CkeyWords Members

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(CRunner.CStack.addStack(place,ref locals).place);
		}

		#endregion

		#region CkeyWords Members


		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			CkwAddArrayList.AddRegularObject("Stack",data,ref place,rString,CRunner);
			
		}

		#endregion


	}
}
