/*
 * Contract for controls that append generated text: one method writes a property access into a
 * builder, the other writes into separate global and init builders.
 */
using System.Text;

namespace Dbasic.Controls
{
	public interface ITzorControl
	{
		void TzorProperty(System.Text.StringBuilder data, ref Place place, bool rString, string name, bool assign);
		void Tzor(StringBuilder global, StringBuilder init, string s);
	}
}
