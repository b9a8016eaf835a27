/*
 * Lets the Windows Forms message loop process pending events so the window can repaint and
 * respond, either directly or via an emitted Application.DoEvents() call.
 */
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;
using Dbasic.KeyWords;
using Microsoft.CSharp;

namespace Dbasic.KeyWords
{
	public class CkwDoEvents:CkeyWords
	{
		public CkwDoEvents(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			Application.DoEvents();
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			data.Append("Application.DoEvents()");
		}
	}
}
