using System;
namespace QuaneniaSoftware.SyntaxEditor.ParserGenerator
{
	/// <summary>
	/// Implements a semantic parser generator that implements a pattern-based recursive descent parser.
	/// </summary>
	public partial class RecursiveDescentSemanticParserGenerator
	{
		#region AdjustForOutputLanguage
		private string AdjustForOutputLanguage(GeneratorContext context, string code)
		{
			if (context.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB) code = code.Replace("If (", "if (");
			return code;
		}
		#endregion

	}
}
