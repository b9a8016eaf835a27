namespace Dbasic
{
	/// <summary>
	/// A position in CRunner.lines: the line index and the word index in that line.
	/// </summary>
	public struct Place
	{
		public int LineI;
		public int WordI;

		public Place(int lineI, int wordI)
		{
			LineI = lineI;
			WordI = wordI;
		}
	}
}
