/*
 * Pauses for a number of milliseconds: Method blocks the calling thread with Thread.Sleep, and
 * TzorCodeKatan emits the same call.
 */
namespace Dbasic.KeyWords
{
	/// <summary>
	/// Summary description for CkwSleep.
	/// </summary>
	public class CkwSleep : CkeyWords
	{
		public CkwSleep(CRunner CRunner)
			:base (CRunner)
		{

		}

		public override MethodReturn Method(Place place, ref Locals locals)
		{
			place.WordI++;

			RunReturn returnStruct = CRunner.RunCode(place, false, true, ref locals);
			place = returnStruct.place;
			place.WordI++;

			// The cast truncates, so 1500.9 sleeps 1500 ms. A value of -1 waits forever, and any
			// other negative value throws.
			System.Threading.Thread.Sleep((int)returnStruct.vDouble);

			return new MethodReturn(place);
		}

		public override void TzorCodeKatan(System.Text.StringBuilder data, ref Place place, bool rString)
		{
			place.WordI++;

			data.Append("System.Threading.Thread.Sleep((int)(");

			CRunner.CMesharsher.TzorCode(ref place, false, data, true);

			data.Append("))");

			place.WordI++;
		}
	}
}
