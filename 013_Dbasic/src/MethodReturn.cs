namespace Dbasic
{
	/// <summary>
	/// What a keyword or a control member returns: the place it stopped at and its value.
	/// </summary>
	public struct MethodReturn
	{
		public Place place;
		public string vString;
		public double vDouble;

		public MethodReturn(Place place)
		{
			this.place = place;
			vString = null;
			vDouble = 0;
		}

		public MethodReturn(Place place, string vString)
		{
			this.place = place;
			this.vString = vString;
			vDouble = 0;
		}

		public MethodReturn(Place place, string vString, double vDouble)
		{
			this.place = place;
			this.vString = vString;
			this.vDouble = vDouble;
		}
	}

	/// <summary>
	/// What CRunner.RunCode returns: the place it stopped at, the text, the number (in numeric
	/// mode) and the first word of the expression.
	/// </summary>
	public struct RunReturn
	{
		public Place place;
		public string vString;
		public double vDouble;
		public Word word;

		public RunReturn(Place place, string vString, double vDouble, Word word)
		{
			this.place = place;
			this.vString = vString;
			this.vDouble = vDouble;
			this.word = word;
		}
	}
}
