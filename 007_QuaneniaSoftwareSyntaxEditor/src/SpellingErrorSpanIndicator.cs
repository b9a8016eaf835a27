using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class SpellingErrorSpanIndicator : WaveLineSpanIndicator
    {
        public SpellingErrorSpanIndicator() : base(DefaultName, Color.Blue)
        {
        }

        public static string DefaultName
        {
            get
            {
                int x = 19;
                return Module.a("", x);
            }
        }
    }
}
