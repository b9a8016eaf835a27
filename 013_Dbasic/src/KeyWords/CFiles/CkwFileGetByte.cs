/*
 * Reads a single byte at a given position of a named FileStream from CRunner.htStreams and returns
 * its value as a number, or emits Other.GetByte for the same stream and position.
 */
using System.IO;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileGetByte:CkeyWords
	{
		public CkwFileGetByte(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			string strStream=CRunner.nextWord(true,ref place).Value;
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,false,true,ref locals);
			place=run.place;
			long position=(long)run.vDouble;
			place.WordI ++;
			FileStream myFs=(FileStream)CRunner.htStreams[strStream];
			myFs.Seek(position,SeekOrigin.Begin);
			// ReadByte returns 0 to 255, or -1 when the position is at or past the end of the
			// stream.
			return new MethodReturn(place,myFs.ReadByte().ToString(CRunner.cul),0);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			string strStream=CRunner.nextWord(true,ref place).Value;
			place.WordI ++;
			data.Append("Other.GetByte((FileStream)htStreams[\""+strStream+"\"],(long)(");
			CRunner.CMesharsher.TzorCode(ref place,false,data,true);
			data.Append("))");
			if(rString)
				data.Append(".ToString(cul)");
			place.WordI ++;
		}
	}
}
