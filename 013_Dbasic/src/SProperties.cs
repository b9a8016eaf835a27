namespace Dbasic
{
	/// <summary>
	/// One member of a control in the completion list: the text shown and its lower-case key.
	/// </summary>
	public struct SProperties
	{
		public string mnuText;
		public string key;

		public SProperties(string mnuText, string key)
		{
			this.mnuText = mnuText;
			this.key = key;
		}
	}
}
