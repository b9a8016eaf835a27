/*
 * Starts an external process from a file name and an argument string. Method resolves the name
 * against CRunner.b4pDir and calls Process.Start, while TzorCodeKatan emits a call to Other.Shell
 * with both arguments.
 */
using Dbasic;
using System.IO;
using System.Diagnostics;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwShell.
	/// </summary>
	public class CkwShell : CkeyWords
	{
		public CkwShell(CRunner CRunner)
			:base (CRunner)
		{
			
		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, true, true, ref locals);

			place = returnStruct.place;
			place.WordI++;
			
			// The name is tried under b4pDir first; if no such file exists, it is passed to
			// Process.Start as written. Path.Combine returns an absolute second path unchanged.
			string filename = System.IO.Path.Combine(CRunner.b4pDir, returnStruct.vString);

            //check the absolute path
            if (!(new FileInfo(filename)).Exists)
                filename = returnStruct.vString;

			returnStruct = CRunner.RunCode(place, true, true, ref locals);

			place = returnStruct.place;
			place.WordI++;
			string args = returnStruct.vString;

			System.Diagnostics.Process.Start(filename, args);

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;
			data.Append("Other.Shell(");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++;

			data.Append(",");

			CRunner.CMesharsher.TzorCode(ref place, true, data, true);

			place.WordI++;
			data.Append(")");
		}
	}
}
