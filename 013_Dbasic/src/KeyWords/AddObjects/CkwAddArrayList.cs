using Dbasic.Other;
using System;
using System.Text;

namespace Dbasic.KeyWords.AddObjects
{
	public class CkwAddArrayList : CkeyWords
	{
		public CkwAddArrayList(CRunner CRunner) : base(CRunner)
		{
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			return new MethodReturn(CRunner.CArrayList.addArrayList(place, ref locals).place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			AddRegularObject("ArrayList", data, ref place, rString, CRunner);
		}

		/// <summary>
		/// Emits a block that creates an object of the given type (ArrayList, Stack) and registers
		/// it under "_" plus the lowercased name, replacing any earlier entry.
		/// </summary>
		public static void AddRegularObject(string type, StringBuilder data, ref Place place, bool rString, CRunner CRunner)
		{

			data.Append("{\r\n");
			place.WordI++;
			data.Append(type + " btn = new " + type + "();\r\n");
			// The variable is named after the line index, so _12 for line 12; the surrounding
			// braces keep it from clashing with other statements.
			string s = "_" + place.LineI.ToString(CRunner.cul);
			data.Append("string " + s + " = ");
			data.Append("\"_\"+(");
			CRunner.CMesharsher.TzorCode(ref place, STRING, data, true);
			data.Append(").ToLower(cul);\r\n");
			// The leading semicolon makes an empty statement, which is valid C#.
			data.Append(";\r\nhtControls.Remove(" + s + ");\r\n");
			data.Append("htControls.Add(" + s + ",btn);\r\n");
			data.Append("}\r\n");
			place.WordI++;

		}
	}
}
