namespace QuaneniaSoftware.SyntaxEditor
{
    public class HighlightingStyleSpanIndicator : SpanIndicator
    {
        private HighlightingStyle highlightingStyle;

        public HighlightingStyleSpanIndicator(string name, HighlightingStyle highlightingStyle) : base(name)
        {
            this.highlightingStyle = highlightingStyle;
        }

        protected internal override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            if (highlightingStyle.HasAdornments)
            {
                resolver.ApplyHighlightingStyleAdornments(highlightingStyle);
            }
        }

        protected internal override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            resolver.ApplyHighlightingStyleColors(highlightingStyle);
        }

        protected internal override void ApplyHighlightingStyleFont(HighlightingStyleResolver resolver)
        {
            if (highlightingStyle.HasFontChange)
            {
                resolver.ApplyHighlightingStyleFont(highlightingStyle);
            }
        }

        public override bool HasFontChange
        {
            get
            {
                return highlightingStyle.HasFontChange;
            }
        }

        public HighlightingStyle HighlightingStyle
        {
            get
            {
                return highlightingStyle;
            }
            set
            {
                highlightingStyle = value;
            }
        }
    }
}
