using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QuaneniaSoftware.Drawing;

namespace QuaneniaSoftware.SyntaxEditor
{
    public class BreakpointSpanIndicator : SpanIndicator
    {
        private Color backColor;
        private Color foreColor;
        private bool enabled = true;

        public BreakpointSpanIndicator() : this(DefaultName, Color.White, Color.Maroon)
        {
        }

        public BreakpointSpanIndicator(string name, Color foreColor, Color backColor) : base(name)
        {
            this.backColor = backColor;
            this.foreColor = foreColor;
        }

        protected internal override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            resolver.SetBackColor(backColor);
            resolver.SetForeColor(foreColor);
        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        public static string DefaultName
        {
            get
            {
                int x = 12;
                return Module.a("", x);
            }
        }

        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            int size = Math.Min(bounds.Width - 3, bounds.Height - 2);
            Rectangle glyphBounds = new Rectangle(bounds.Left + (bounds.Width - size) / 2, bounds.Top + (bounds.Height - size) / 2, size, size);
            SmoothingMode oldSmoothingMode = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            using (Pen pen = new Pen(backColor))
            {
                e.Graphics.DrawEllipse(pen, glyphBounds);
            }

            if (enabled)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddEllipse(glyphBounds);
                    using (PathGradientBrush brush = new PathGradientBrush(path))
                    {
                        brush.CenterColor = UIColor.FromMix(ControlPaint.Light(backColor), Color.White, 0.7f).ToColor();
                        brush.SurroundColors = new Color[] { UIColor.FromMix(backColor, Color.White, 0.2f).ToColor() };
                        brush.CenterPoint = new Point(glyphBounds.X + glyphBounds.Width / 3, glyphBounds.Y + glyphBounds.Height / 3);
                        e.Graphics.FillRectangle(brush, glyphBounds);
                    }
                }
            }

            e.Graphics.SmoothingMode = oldSmoothingMode;
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                foreColor = value;
            }
        }

        public override bool HasFontChange
        {
            get
            {
                return false;
            }
        }

        public override bool HasGlyph
        {
            get
            {
                return true;
            }
        }
    }
}
