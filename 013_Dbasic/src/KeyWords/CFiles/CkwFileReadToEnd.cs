/*
 * Implements FileReadToEnd, which returns everything left in the StreamReader registered under a
 * connection name as one string. Method reads at once, and TzorCodeKatan emits the same ReadToEnd
 * call.
 */
using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFileReadToEnd.
	/// </summary>
	public class CkwFileReadToEnd : CkeyWords
	{
		public CkwFileReadToEnd(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //FileReadToEnd

			//**************************
			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			//**************************
			place.WordI++;// )

			StreamReader sr = (StreamReader)(CRunner.htStreams[conName]);

			// At end of stream this gives an empty string rather than null, so no @eof@ marker is
			// involved.
			string data = sr.ReadToEnd();

			return new MethodReturn(place,data,0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++; //FileReadToEnd

			//**************************
			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			//**************************
			data.Append(("((StreamReader) htStreams[\"conName\"]).ReadToEnd()")
				.Replace("conName",conName));
			//**************************
			place.WordI++;//)
		}
	}
}
