using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class ReadOnlySpanIndicator : SpanIndicator
    {
        private Color backColor;

        public ReadOnlySpanIndicator() : this(DefaultName, SystemColors.Control)
        {
        }

        public ReadOnlySpanIndicator(string name, Color backColor) : base(name)
        {
            this.backColor = backColor;
        }

        protected internal override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            resolver.SetBackColor(backColor);
        }

        public static string DefaultName
        {
            get
            {
                int x = 2;
                return Module.a("", x);
            }
        }

        public override bool HasFontChange
        {
            get
            {
                return false;
            }
        }
    }
}
