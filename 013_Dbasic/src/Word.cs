namespace Dbasic
{
	/// <summary>
	/// One word of a parsed line. A value type: callers change a copy and write it back to
	/// line.words.
	/// </summary>
	public struct Word
	{
		/// <summary>
		/// The kind of a word. Compiled programs store it as a byte.
		/// </summary>
		public enum SugMila
		{
			Else,
			Mispar,
			Mishtane,
			Mahrozet,
			Klali,
			Peula,
			Shmura,
			Pakad,
			SubCall,
			Tavit,
			Module,
			Property,
			TypeOf
		}

		public SugMila sugMila;
		public string Value;
		public int KeyWord;
		public int Level;

		public Word(string value, int level)
		{
			sugMila = SugMila.Else;
			Value = value;
			Level = level;
			KeyWord = 0;
		}

		public Word(SugMila sugMila, string value, int level)
		{
			this.sugMila = sugMila;
			Value = value;
			Level = level;
			KeyWord = 0;
		}

		public Word(SugMila sugMila, string value, int level, int keyWord)
		{
			this.sugMila = sugMila;
			Value = value;
			Level = level;
			KeyWord = keyWord;
		}
	}

	/// <summary>
	/// A named constant of the language (CRunner.htConstants): its value and the kind of word it
	/// becomes.
	/// </summary>
	public class Constant
	{
		public string Value;
		public Word.SugMila sugMila;

		public Constant(string value, Word.SugMila sugMila)
		{
			Value = value;
			this.sugMila = sugMila;
		}
	}
}
