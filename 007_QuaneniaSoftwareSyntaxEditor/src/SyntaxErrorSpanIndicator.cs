using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class SyntaxErrorSpanIndicator : WaveLineSpanIndicator
    {
        public SyntaxErrorSpanIndicator() : base(DefaultName, Color.Red)
        {
        }

        public static string DefaultName
        {
            get
            {
                int x = 4;
                return Module.a("", x);
            }
        }
    }
}
