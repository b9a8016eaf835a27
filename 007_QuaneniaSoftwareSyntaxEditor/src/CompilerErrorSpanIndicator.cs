using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class CompilerErrorSpanIndicator : WaveLineSpanIndicator
    {
        public CompilerErrorSpanIndicator() : base(DefaultName, Color.Blue)
        {
        }

        public static string DefaultName
        {
            get
            {
                int x = 8;
                return Module.a("", x);
            }
        }
    }
}
