/*
 * Resolves a control name at run time. A word that already names a known control yields that name
 * unchanged. Anything else is evaluated as a string expression and qualified through
 * FixRuntimeControlName with the current module's name. Method computes the value while
 * interpreting, and TzorCodeKatan emits the matching C# text.
 */
using System;
using System.Reflection.Emit;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.AddObjects
{
	/// <summary>
	/// Summary description for CkwFixRuntimeControlsName.
	/// </summary>
	public class CkwFixRuntimeControlsName : CkeyWords
	{
		public CkwFixRuntimeControlsName(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //ClistBox1.FixName

			Word word = CRunner.nextWord(true,ref place);

			// Only an immediate word can be a literal control name, and the interpreter's table is
			// keyed by the lowercased name with no prefix.
			if ((word.KeyWord & CConstants.Immediate) == CConstants.Immediate)
			{
				// is this an existing control object?
				if (CRunner.htControls.Contains(word.Value.ToLower(CRunner.cul)))
				{
					return new MethodReturn(place,word.Value,0);
				}
			}

			//reloade
			place.WordI--;

			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;

			// A computed name, such as one built by concatenation, is evaluated as a string first
			// and then qualified with the module name.
			return new MethodReturn(place,CRunner.FixRuntimeControlName(rr.vString,CRunner.GetModuleName(ref place)),0);
		}


		#region TzorCodeKatan
		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			// ClistBox1.FixName [(.....,....)]
			place.WordI++; //ClistBox1.FixName

			Word word = CRunner.nextWord(true,ref place);

			// The translated form looks names up with a leading underscore, in both the control
			// table and the table of runtime-known controls.
			if ((word.KeyWord & CConstants.Immediate) == CConstants.Immediate)
			{
				// is this a known control?
				if ((CRunner.htControls.Contains("_" + word.Value.ToLower(CRunner.cul))) || (CRunner.CMesharsher.htKnownRTC.Contains("_" + word.Value.ToLower(CRunner.cul))))
				{
					// A known control becomes a lowercased string literal, so no call is emitted.
					data.Append("\""+ word.Value.ToLower(CRunner.cul) + "\"");
					return;
				}
			}

			//reloade
			place.WordI--;

			data.Append("Other.FixRuntimeControlName(");

			CRunner.CMesharsher.TzorCode(ref place, true, data,true);

			data.Append(",\"");
			// The module name is fixed into the emitted text in lowercase at translation time.
			data.Append(CRunner.GetModuleName(ref place).ToLower(CRunner.cul));
			data.Append("\")");
		}
														  #endregion
	}
}
