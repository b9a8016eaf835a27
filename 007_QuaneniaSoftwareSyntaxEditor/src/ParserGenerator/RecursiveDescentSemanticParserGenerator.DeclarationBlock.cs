/*
 * Writes one declaration block into a StringBuilder for generated parser source. It appends an
 * opening text, then the block's oh value between two fixed strings, then the d and i values of
 * each qualifying item, then a closing text. The fixed strings come from Module.a calls that all
 * take num as their second argument, and some pieces go through this.a together with the settings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
namespace QuaneniaSoftware.SyntaxEditor.ParserGenerator
{
	public partial class RecursiveDescentSemanticParserGenerator
	{
		private void AppendDeclarationBlock(System.Text.StringBuilder builder, c settings, ck block)
		{
			int num = 19;
			builder.Append(this.a(settings, Module.a(418540711u, (uint)num)));
			if (settings.i == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append(Module.a(418540708u, (uint)num) + block.oh + Module.a(418540701u, (uint)num));
			}
			else
			{
				builder.Append(Module.a(418540708u, (uint)num) + block.oh + Module.a(418540701u, (uint)num));
			}
			// Enumerates by hand so the finally block disposes the enumerator when it implements
			// IDisposable, even if a cast or append throws.
			IEnumerator enumerator = block.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ay item = (ay)enumerator.Current;
					// Items with a null i, or with h set, add nothing to the output.
					if (item.i != null)
					{
						if (!item.h)
						{
							// The d part goes through this.a with the settings, while the i part
							// below is appended unchanged.
							builder.Append(this.a(settings, Module.a(418540708u, (uint)num) + item.d + Module.a(418540701u, (uint)num)));
							if (settings.i == RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
							{
								builder.Append(Module.a(418540708u, (uint)num) + item.i + Module.a(418540701u, (uint)num));
							}
							else
							{
								builder.Append(Module.a(418540708u, (uint)num) + item.i + Module.a(418540701u, (uint)num));
							}
						}
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			if (settings.i != RecursiveDescentSemanticParserGeneratorOutputLanguage.VB)
			{
				builder.Append(Module.a(418540711u, (uint)num));
				return;
			}
			builder.Append(Module.a(418540711u, (uint)num));
		}
	}
}
