/*
 * Implements FilePut, which writes either a string or a number at a byte offset of the FileStream
 * registered under a connection name. The type word "true" selects a string and "false" a number.
 * Method seeks and writes at once, while TzorCodeKatan emits an Other.Put call with the same
 * arguments.
 */
using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFilePut.
	/// </summary>
	public class CkwFilePut : CkeyWords
	{
		public CkwFilePut(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //FilePut

			//**************************
			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			//**************************
			place.WordI++; //(

			//**************************
			RunReturn rr = CRunner.RunCode(place, false, true, ref locals);
			place = rr.place;

			// The position is truncated toward zero, so 10.9 seeks to byte 10.
			long loc = (long)rr.vDouble;
			//**************************
			place.WordI++; //)
			
			//**************************
			word = CRunner.nextWord(true, ref place);

			string type = word.Value;
			//**************************
			place.WordI++; //type
			
			// If the entry is not a FileStream, the cast throws InvalidCastException.
			FileStream fs = (FileStream)(CRunner.htStreams[conName]);

			// In Method, a type word other than true or false writes nothing.
			switch (type) 
			{
				case("true"): //String
				{
					rr = CRunner.RunCode(place, true, true, ref locals);
					place = rr.place;
					place.WordI++; //)

					// Strings are encoded with the runner's current encoding and written with no
					// length prefix.
					byte[] data = ((Encoding)CRunner.encoding).GetBytes(rr.vString);
					fs.Seek(loc, SeekOrigin.Begin);
					fs.Write(data,0,data.Length);
					break;
				}
				case("false"): //Number
				{
					rr = CRunner.RunCode(place, false, true, ref locals);
					place = rr.place;
					place.WordI++; //)

					// A number always takes eight bytes, the raw double in the machine's byte
					// order, so 1 occupies loc through loc+7.
					byte[] data = BitConverter.GetBytes(rr.vDouble);
					fs.Seek(loc, SeekOrigin.Begin);
					fs.Write(data,0,data.Length);
					break;
				}
			}
			//**************************
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{	
			place.WordI++; //filePut
			//**************************
			Word word = CRunner.nextWord(true,ref place);

			string conName = word.Value;
			//**************************
			place.WordI++; //(
			//**************************
			data.Append("Other.Put((FileStream)htStreams[\"" + conName + "\"],(long)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			data.Append("),");
			place.WordI++; //)
			//**************************
			word = CRunner.nextWord(true,ref place);

			string type = word.Value;
			//**************************
			place.WordI++; //type

			switch (type) 
			{
				case("true"): //String
				{
					CRunner.CMesharsher.TzorCode(ref place, true, data, true);
					break;
				}
				// Here any type word other than true is translated as a number.
				default: //Number
				{
					CRunner.CMesharsher.TzorCode(ref place, false, data, true);
					break;
				}
			}
			data.Append(")");
			place.WordI++; //)
		}
	}
}
