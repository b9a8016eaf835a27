/*
 * Implements FileWrite, which evaluates a string expression and writes it, followed by a line
 * terminator, to the StreamWriter registered under a connection name. Method does this
 * immediately, and TzorCodeKatan emits the equivalent WriteLine text.
 */
using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFileWrite.
	/// </summary>
	public class CkwFileWrite : CkeyWords
	{
		public CkwFileWrite(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			//**************************
			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			//**************************
			place.WordI++;

			// The value is taken in string form, so a number is written as its text.
			RunReturn rr = CRunner.RunCode(place,true,true,ref locals);
			place = rr.place;

			place.WordI++; //)

			// The cast throws if the connection holds something other than a StreamWriter.
			StreamWriter sw = (StreamWriter)(CRunner.htStreams[conName]);

			sw.WriteLine(rr.vString);

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++; //FileWrite

			//**************************
			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			//**************************
			place.WordI++; //(

			data.Append((@"((StreamWriter) htStreams[""conName""]).WriteLine(")
				.Replace("conName",conName));
	
			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++; //)

			data.Append(")");
		}
	}
}
