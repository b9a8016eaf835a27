/*
 * Handles the keyword that flushes a named file stream. Both paths read the stream name between
 * two skipped words. Interpreting flushes the IStream in htStreams or throws for an unknown name.
 */
using System;
using System.Text;

namespace Dbasic.KeyWords.CFiles
{
	public class CkwFileFlush : CkeyWords
	{
		public CkwFileFlush(CRunner CRunner) : base(CRunner)
		{

		}


		#region CkeyWords Members

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI+=1; //dot
			string fileStream=CRunner.nextWord(true,ref place).Value;
			place.WordI+=1; //dot
			if (CRunner.htStreams.Contains(fileStream))
			{
				((IStream)CRunner.htStreams[fileStream]).Flush();
			}
			else
				throw new Exception("Unknown file stream.");
			return new MethodReturn(place);	
		}

		#endregion

		#region CkeyWords Members


		public override void TzorCodeKatan(StringBuilder data, ref Place place, bool rString)
		{
			place.WordI+=1; //dot
			string fileStream=CRunner.nextWord(true,ref place).Value;
			place.WordI+=1; //dot
			// Replace acts on the whole builder, so "conName" is substituted wherever it occurs in
			// data. The emitted code does not check that the stream exists.
			data.Append("((IStream)htStreams[\"conName\"]).Flush();").Replace("conName",fileStream);
		}

		#endregion

	}
}
