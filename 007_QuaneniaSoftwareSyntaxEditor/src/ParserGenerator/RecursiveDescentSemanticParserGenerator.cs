/*
 * Builds the text of a generated parser routine that branches on a variable named fraftIndex,
 * emitting either VB or C# syntax depending on ParserData.OutputLanguage. User code blocks from
 * the grammar's PhraseData are spliced in before the switch body, inside it, and in the default
 * arm. Indentation goes through SmartTab and user code through CleanComment.
 */
using QuaneniaSoftware.Shared;
using System;
using System.CodeDom.Compiler;
using System.Text;

namespace QuaneniaSoftware.SyntaxEditor.ParserGenerator
{
	public partial class RecursiveDescentSemanticParserGenerator
	{
		/// <summary>
		/// Appends, in order: the switch header, optional pre-block code, the opening brace,
		/// optional block code, a default arm that may return true for non-negative indexes, its
		/// break, optional post code, and the closing lines.
		/// </summary>
		private void GenerateFrafts(StringBuilder builder, ParserData parserData, PhraseDataList fraftDataList)
		{
			// The entry with a null key holds the block code; when none exists, all three
			// user-code insertions below are skipped.
			PhraseData phraseData = fraftDataList.GetPhraseData(null);
			string text = string.Empty;
			int num;
			builder.Append(this.SmartTab(parserData, "\t\t\t"));
			// Every step repeats this language check. Where C# writes a brace, VB writes an empty
			// line, so both outputs keep the same line layout.
			if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append("Select Case fraftIndex\r\n");
			}
			else
			{
				builder.Append("switch (fraftIndex" + text + ")\r\n");
			}
			if (phraseData != null && phraseData.PreFraftBlockCode != null)
			{
				// Passed by ref, so SmartTab may change it. Resetting it to 2 before each block
				// makes every inserted block start from the same value.
				num = 2;
				builder.Append(this.SmartTab(parserData, ref num, this.CleanComment(parserData, phraseData.PreFraftBlockCode)));
				builder.Append(Environment.NewLine);
			}
			builder.Append(this.SmartTab(parserData, "\t\t\t"));
			if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append("\r\n");
			}
			else
			{
				builder.Append("{\r\n");
			}
			if (phraseData != null && phraseData.FraftBlockCode != null)
			{
				num = 2;
				builder.Append(this.SmartTab(parserData, ref num, this.CleanComment(parserData, phraseData.FraftBlockCode)));
				builder.Append(Environment.NewLine);
			}
			// The default arm handles any fraftIndex not matched by a case in FraftBlockCode.
			builder.Append(this.SmartTab(parserData, "\t\t\t\t"));
			if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append("Case Else\r\n");
			}
			else
			{
				builder.Append("default:\r\n");
			}
			builder.Append(this.SmartTab(parserData, "\t\t\t\t"));
			if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append("\r\n");
			}
			else
			{
				builder.Append("{\r\n");
			}
			// When set, the generated code returns true for any index of 0 or more that reached
			// default. A negative index falls through to the break.
			if (fraftDataList.ShouldGenerateFrafts)
			{
				builder.Append(this.SmartTab(parserData, "\t\t\t\t\t"));
				if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
				{
					builder.Append("If fraftIndex >= 0 Then\r\n");
				}
				else
				{
					builder.Append("if (fraftIndex >= 0)\r\n");
				}
				builder.Append(this.SmartTab(parserData, "\t\t\t\t\t"));
				if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
				{
					builder.Append("\r\n");
				}
				else
				{
					builder.Append("{\r\n");
				}
				builder.Append(this.SmartTab(parserData, "\t\t\t\t\t\t"));
				if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
				{
					builder.Append("Return True\r\n");
				}
				else
				{
					builder.Append("return true;\r\n");
				}
				builder.Append(this.SmartTab(parserData, "\t\t\t\t\t"));
				if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
				{
					builder.Append("End If\r\n");
				}
				else
				{
					builder.Append("}\r\n");
				}
			}
			builder.Append(this.SmartTab(parserData, "\t\t\t\t\t"));
			if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append("Exit Select\r\n");
			}
			else
			{
				builder.Append("break;\r\n");
			}
			// The text is written once as a tab-wrapped line and again as a trailing VB or C#
			// comment.
			if (fraftDataList.PostFraftBlockCodeOpen != null)
			{
				StringBuilder stringBuilder = builder;
				string[] array = new string[3];
				array[0] = "\t\t\t\t\t";
				array[1] = fraftDataList.PostFraftBlockCodeOpen;
				array[2] = "\t";
				stringBuilder.Append(this.SmartTab(parserData, string.Concat(array)));
				if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
				{
					builder.Append("' " + fraftDataList.PostFraftBlockCodeOpen + "\r\n");
				}
				else
				{
					builder.Append("// " + fraftDataList.PostFraftBlockCodeOpen + "\r\n");
				}
			}
			if (phraseData != null && phraseData.PostFraftBlockCode != null)
			{
				num = 2;
				builder.Append(this.SmartTab(parserData, ref num, this.CleanComment(parserData, phraseData.PostFraftBlockCode)));
				builder.Append(Environment.NewLine);
			}
			// These closing lines use fixed tabs instead of SmartTab. In C# they close the default
			// block first, then the switch.
			if (parserData.OutputLanguage == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append("\t\t\tEnd Select\r\n");
			}
			else
			{
				builder.Append("\t\t\t\t}\r\n\t\t\t}\r\n");
			}
		}
	}
}
