/*
 * Implements FilePutByte, which seeks the FileStream registered under a connection name to a
 * position and writes one byte there. Method does this directly, while TzorCodeKatan emits the
 * Seek and the WriteByte as two statements on the same stream.
 */
using System.IO;
using System.Reflection.Emit;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFilePutByte.
	/// </summary>
	public class CkwFilePutByte : CkeyWords
	{
		public CkwFilePutByte(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //FilePutByte

			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			
			place.WordI++; //(
			
			RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;
			// The position drops any fraction, so 4.8 seeks to byte 4.
			long loc = (long)rr.vDouble;

			place.WordI++; //)
			
			rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;

			place.WordI++; //)

			FileStream fs = (FileStream)(CRunner.htStreams[conName]);

			fs.Seek(loc, SeekOrigin.Begin);
			// The value is cast to byte with its fraction dropped, so 65.7 writes 65.
			fs.WriteByte((byte)rr.vDouble);

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++; //FilePutByte
			//**************************
			Word word = CRunner.nextWord(true,ref place);

			string conName = word.Value;

			//**************************
			place.WordI++; //(
			//**************************
			data.Append("((FileStream)htStreams[\"" + conName + "\"]).Seek((long)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);
			
			// The emitted Seek carries its own semicolon and line break, so the WriteByte text
			// that follows forms a second statement.
			data.Append("),SeekOrigin.Begin);\r\n");
			
			place.WordI++; //)
			
			//**************************
			
			data.Append("((FileStream)htStreams[\"" + conName + "\"]).WriteByte((byte)(");
			
			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			data.Append("))");
		
			place.WordI++; //)

		}
	}
}
