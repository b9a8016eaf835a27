/*
 * Implements FileRead, which reads one line from the StreamReader registered under a connection
 * name. At end of stream, Method returns the marker "@eof@" in place of null. The translated code
 * does the same when a string is wanted.
 */
using System;
using System.IO;
using System.Reflection.Emit;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	/// <summary>
	/// Summary description for CkwFileRead.
	/// </summary>
	public class CkwFileRead : CkeyWords
	{
		public CkwFileRead(CRunner CRunner):base(CRunner){}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++; //FileRead

			//**************************
			Word word = CRunner.nextWord(true, ref place);

			string conName = word.Value;
			//**************************
			place.WordI++;

			StreamReader sr = (StreamReader)(CRunner.htStreams[conName]);

			string data = sr.ReadLine();

			if (data == null)
			{
				data = "@eof@";
			}
			return new MethodReturn(place,data,0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			string conName;

			// At the start of a line, or right after then or else, the keyword stands as a
			// statement, so the read is emitted bare and its line is discarded.
			if ((place.WordI == 0)					||
				(CRunner.GetWord(place.LineI, place.WordI-1).Value == "then")	||
				(CRunner.GetWord(place.LineI, place.WordI-1).Value == "else"))
			{
				place.WordI++; //FileRead

				//**************************
				Word word = CRunner.nextWord(true, ref place);

				conName = word.Value;
				//**************************
				place.WordI++;

				data.Append(("((StreamReader) htStreams[\"conName\"]).ReadLine()")
					.Replace("conName",conName));
				return;
			}

			place.WordI++; //FileRead

			//**************************
			Word word2 = CRunner.nextWord(true, ref place);

			conName = word2.Value;
			//**************************
			place.WordI++;

			// In an expression, a temporary lets the null test and the returned line share one
			// expression. Its name is t_ plus the line number, with s appended until the name is
			// unused, for example t_12 and then t_12s.
			string localName = "t_" + place.LineI.ToString(CRunner.cul);
			while (CRunner.CMesharsher.htLocals.Contains(localName))
			{
				localName = localName + "s";
			}
			CRunner.CMesharsher.htLocals.Add(localName,0);

			if (rString)
			{
				data.Append(
					("((" + localName + "=((StreamReader) htStreams[\"conName\"]).ReadLine()) == null ? \"@eof@\" : " + localName + ")")
					.Replace("conName",conName));
			}
			else
			{
				// In numeric context the line is parsed with cul, and no end-of-file marker is
				// produced.
				data.Append(("double.Parse(((StreamReader) htStreams[\"conName\"]).ReadLine(),cul)")
					.Replace("conName",conName));
			}
		}
	}
}
