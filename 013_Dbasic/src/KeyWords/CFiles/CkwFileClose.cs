/*
 * Closes the stream stored in CRunner.htStreams under the name given as the single argument,
 * removes its entry and forces a garbage collection; an unknown name does nothing.
 */
using System;
using System.Windows.Forms;
using System.Text;
using Dbasic.Other;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileClose:CkeyWords
	{
		public CkwFileClose(CRunner CRunner):base(CRunner){}
		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI ++;
			string strStream=CRunner.nextWord(true,ref place).Value;
			place.WordI ++;
			if(CRunner.htStreams.Contains(strStream))
			{
				((IStream)CRunner.htStreams[strStream]).Close();
				CRunner.htStreams.Remove(strStream);
				GC.Collect();
			}
			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI ++;
			string strStream=CRunner.nextWord(true,ref place).Value;
			place.WordI ++;
			// The conName placeholder is replaced by the stream name, so the emitted block does
			// the same lookup, close and removal on the generated program's htStreams.
			data.Append("if (htStreams.Contains(\"conName\"))\r\n\t\t\t{\r\n\t\t\t\t((IStream)htStreams[\"conName\"]).Close();\r\n\t\t\t\thtStreams.Remove(\"conName\");\r\n\t\t\t\tGC.Collect();\r\n\t\t\t}".Replace("conName",strStream));
			
		}
	}
}
