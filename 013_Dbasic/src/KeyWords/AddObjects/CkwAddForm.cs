/*
 * Implements the statement that adds a form. Method hands interpretation to CRunner.Cform.addForm,
 * and TzorCodeKatan emits a braced C# block that creates a CEnhancedForm from a name and a title.
 */
using Dbasic.Other;
using System;
using System.Text;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddForm : CkeyWords
	{
		public CkwAddForm(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{

			return new MethodReturn(CRunner.Cform.addForm(place, ref locals).place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{

			data.Append("{\r\n");
			place.WordI++;

			// A form has no parent, so the form itself is registered under "_" plus its lowercased
			// name, replacing any earlier entry.
			data.Append("CEnhancedForm btn = new CEnhancedForm(this);\r\n");
			data.Append("btn.name = ");
			data.Append("\"_\"+(");
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);
			data.Append(").ToLower(cul);\r\n");
			place.WordI++;
			data.Append("btn.Text = ");
			CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
			data.Append(";\r\n");
			place.WordI++;
			data.Append("btn.BackColor=Color.FromArgb(-1);\r\n");
			data.Append("htControls.Remove(btn.name);\r\n");
			data.Append("htControls.Add(btn.name,btn);\r\n");
			data.Append("btn.AddEvents();\r\n");
			data.Append("}\r\n");
		}

	}
}
