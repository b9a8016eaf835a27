/*
 * Sets the label that error handling jumps to. Method stores the label's place from
 * CRunner.htLabels in locals under the key "~error", replacing any earlier one. TzorCodeKatan
 * numbers each such statement in the current sub and adds a matching dispatch line to
 * CMesharsher.preError.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;
using Dbasic.KeyWords;
using Microsoft.CSharp;

namespace Dbasic.KeyWords
{
	public class CkwErrorLabel:CkeyWords
	{
		public CkwErrorLabel(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			string label=CRunner.nextWord(true,ref place).Value;
			if(locals.Reg.Contains("~error"))locals.Reg.Remove("~error");
			locals.Reg.Add("~error",(Place)CRunner.htLabels[label]);	
			place.WordI ++;
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			string errorVar="err"+CRunner.CMesharsher.subName;
			// When the counter reaches 1, the err variable named after the sub is declared once in
			// the global buffer.
			if(++CRunner.CMesharsher.errorLabelNumber==1)
				CRunner.CMesharsher.global.Append("int "+errorVar+" = 0;\r\n");
			place.WordI ++;
			string preError=CRunner.CMesharsher.preError;
			// Each call appends one line; for example the second one in a sub Main adds if
			// (errMain == 2) {errMain = 0; goto label;}.
			CRunner.CMesharsher.preError=preError+"if ("+errorVar+" == "+CRunner.CMesharsher.errorLabelNumber.ToString(CRunner.cul)+") {"+errorVar+" = 0; goto "+CRunner.nextWord(true,ref place).Value+";}\r\n";
			place.WordI ++;
			data.Append("localerr = "+CRunner.CMesharsher.errorLabelNumber);
		}
	}
}
