/*
 * Reads from an open FileStream named in CRunner.htStreams at a numeric byte position. With only a
 * position it reads 8 bytes and returns them as a double; with a comma and a length it reads that
 * many bytes and decodes them as text with CRunner.ae. TzorCodeKatan emits Other.GetDouble or
 * Other.GetString with the same arguments.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileGet:CkeyWords
	{
		public CkwFileGet(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			string strStream=CRunner.nextWord(true,ref place).Value;
			place.WordI ++;
			RunReturn run=CRunner.RunCode(place,false,true,ref locals);
			place=run.place;
			// The position is an absolute offset from the stream start, truncated from the
			// evaluated double, so 16.9 becomes 16.
			long position=(long)run.vDouble;
			FileStream myFs=(FileStream)CRunner.htStreams[strStream];
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				run=CRunner.RunCode(place,false,true,ref locals);place=run.place;
				place.WordI ++;
				byte[] readBytes=new byte[(int)run.vDouble];
				myFs.Seek(position,SeekOrigin.Begin);
				myFs.Read(readBytes,0,readBytes.Length);
				return new MethodReturn(place,CRunner.ae.GetString(readBytes,0,readBytes.Length),0);
			}
			byte[] bytes=new byte[8];
			myFs.Seek(position,SeekOrigin.Begin);
			myFs.Read(bytes,0,8);
			// BitConverter uses the machine's byte order, so the 8 bytes must have been written in
			// that same layout.
			return new MethodReturn(place,BitConverter.ToDouble(bytes,0).ToString(CRunner.cul),0);

		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			string strStream=CRunner.nextWord(true,ref place).Value;
			place.WordI ++;
			StringBuilder sb=new StringBuilder();
			// The position goes into a separate buffer because the choice between GetString and
			// GetDouble is only known after checking for the comma that follows it.
			CRunner.CMesharsher.TzorCode(ref place,false,sb,true);
			
			if(CRunner.nextWord(true,ref place).Value==",")
			{
				// In a numeric context the decoded text is wrapped in double.Parse with cul, so
				// the bytes read must spell a number.
				if(!rString)data.Append("double.Parse(");
				data.Append("Other.GetString((FileStream)htStreams[\""+strStream+"\"],");
				data.Append("(long)("+sb.ToString()+"),(int)(");
				CRunner.CMesharsher.TzorCode(ref place,false,data,true);
				data.Append("))");if(!rString)data.Append(",cul)");
				place.WordI ++;
				return;
			}
			data.Append("Other.GetDouble((FileStream)htStreams[\""+strStream+"\"],");
			data.Append("(long)("+sb.ToString()+"))");
			if(rString)data.Append(".ToString(cul)");
		}
	}
}
