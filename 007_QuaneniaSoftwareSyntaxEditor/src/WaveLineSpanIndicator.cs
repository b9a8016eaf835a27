using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class WaveLineSpanIndicator : SpanIndicator
    {
        private Color underlineColor;

        public WaveLineSpanIndicator(string name, Color underlineColor) : base(name)
        {
            this.underlineColor = underlineColor;
        }

        protected internal override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            resolver.ApplyUnderline(underlineColor, HighlightingStyleLineStyle.Wave, HighlightingStyleLineWeight.Single);
        }

        public override bool HasFontChange
        {
            get
            {
                return false;
            }
        }

        public Color UnderlineColor
        {
            get
            {
                return underlineColor;
            }
            set
            {
                underlineColor = value;
            }
        }
    }
}
