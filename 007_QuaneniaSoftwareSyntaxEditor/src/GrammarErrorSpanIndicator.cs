using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class GrammarErrorSpanIndicator : WaveLineSpanIndicator
    {
        public GrammarErrorSpanIndicator() : base(DefaultName, Color.Green)
        {
        }

        public static string DefaultName
        {
            get
            {
                int x = 1;
                return Module.a("", x);
            }
        }
    }
}
