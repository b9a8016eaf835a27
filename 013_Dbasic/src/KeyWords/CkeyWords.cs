using Dbasic.Other;
using System.Text;

namespace Dbasic.KeyWords
{
	/// <summary>
	/// Base class for script keywords. Method interprets a keyword, while TzorCodeKatan writes the
	/// equivalent C# into data and advances place past the same tokens.
	/// </summary>
	public abstract class CkeyWords
	{

		public abstract MethodReturn Method(Place place, ref Locals locals);
		public abstract void TzorCodeKatan(StringBuilder data, ref Place place, bool rString);

		protected CRunner CRunner;
		public CkeyWords()
		{

		}
		public CkeyWords(CRunner CRunner)
		{
			this.CRunner = CRunner;
		}

		public MethodReturn Run(Place place, ref Locals locals)
		{
			return Method(place, ref locals);
		}

		/// <summary>
		/// The compiler of the current build; CRunner has one only while a build runs.
		/// </summary>
		protected CMesharsher CMesharsher
		{
			get { return CRunner.CMesharsher; }
		}

		protected Word GetWord(int lineI, int wordI)
		{
			return CRunner.GetWord(lineI, wordI);
		}



		/// <summary>
		/// Mode flags passed to RunCode and TzorCode: false evaluates as a number, true as a
		/// string.
		/// </summary>
		protected const bool MATH = false;
		protected const bool STRING = true;

	}
}
