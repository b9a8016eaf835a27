/*
 * Handles return. Method sets CRunner.blnReturnFlag, records the current place in
 * CRunner.ReturnPlace and leaves place unchanged, while TzorCodeKatan emits a C# return.
 */
using Dbasic;
using Dbasic.Controls;
using System.Windows.Forms;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwReturn.
	/// </summary>
	public class CkwReturn : CkeyWords
	{
		public CkwReturn(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			CRunner.blnReturnFlag=true;
			CRunner.ReturnPlace=place;

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			data.Append("return ");

			// When nothing follows the keyword, an empty string literal is returned.
			if (!CRunner.CheckNextWord(place))
				data.Append("\"\"");
			else
				CRunner.CMesharsher.TzorCode(ref place, true, data, true);

		}
	}
}
