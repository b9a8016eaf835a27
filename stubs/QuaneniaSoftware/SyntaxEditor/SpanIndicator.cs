// Stands in for the outside syntax-editor component: span indicators and their layers, written from 013_Dbasic's and 007's callers.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>Marks a range of text; the views colour it through ApplyHighlightingStyleColors.</summary>
	public abstract class SpanIndicator
	{
		/// <summary>
		/// Indicators mark ranges of text and colour them through a HighlightingStyleResolver,
		/// which holds the fore, back and underline colours of one run. A SpanIndicatorLayer holds
		/// indicators and sets each one's range and layer on Add. When a document is bound through
		/// a, the layer asks it to redraw after Add, Remove, Clear or a change of Visible. After an
		/// edit, Shift moves each range through the document's Shift and drops indicators whose
		/// non-empty range shrank to nothing. The timed indicator removes itself from its layer on
		/// its first tick, and FromMix blends two colours linearly per channel.
		/// </summary>
		string name;
		internal TextRange textRange;
		internal SpanIndicatorLayer layer;

		protected SpanIndicator(string name)
		{
			this.name = name;
		}

		public string Name { get { return name; } }
		public TextRange TextRange { get { return textRange; } }
		public virtual bool HasFontChange { get { return false; } }
		public virtual bool HasGlyph { get { return false; } }

		public virtual void DrawGlyph(PaintEventArgs e, Rectangle bounds)
		{
		}

		protected internal virtual void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
		{
		}

		protected internal virtual void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
		{
		}

		protected internal virtual void ApplyHighlightingStyleFont(HighlightingStyleResolver resolver)
		{
		}
	}

	/// <summary>The statement where the running program is paused: black on yellow.</summary>
	public class CurrentStatementSpanIndicator : SpanIndicator
	{
		public CurrentStatementSpanIndicator() : base("Current statement")
		{
		}

		protected internal override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
		{
			resolver.SetBackColor(Color.Yellow);
			resolver.SetForeColor(Color.Black);
		}
	}

	/// <summary>A highlight that removes itself from its layer after the given time.</summary>
	public class DisappearingSpanIndicator : SpanIndicator
	{
		Timer timer = new Timer();

		public DisappearingSpanIndicator(int milliseconds) : base(null)
		{
			timer.Interval = milliseconds;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		void timer_Tick(object sender, EventArgs e)
		{
			timer.Dispose();
			if (layer != null)
				layer.Remove(this);
		}

		protected internal override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
		{
			resolver.SetBackColor(Color.LightGray);
		}
	}

	internal enum HighlightingStyleLineStyle
	{
		Wave
	}

	internal enum HighlightingStyleLineWeight
	{
		Single
	}

	/// <summary>The colours of one run of text while indicators apply to it.</summary>
	public class HighlightingStyleResolver
	{
		internal Color foreColor, backColor, underlineColor;

		internal HighlightingStyleResolver(Color foreColor, Color backColor)
		{
			this.foreColor = foreColor;
			this.backColor = backColor;
		}

		internal void SetForeColor(Color color) { foreColor = color; }
		internal void SetBackColor(Color color) { backColor = color; }

		internal void ApplyUnderline(Color color, HighlightingStyleLineStyle lineStyle, HighlightingStyleLineWeight lineWeight)
		{
			underlineColor = color;
		}

		internal void ApplyHighlightingStyleColors(HighlightingStyle style)
		{
			foreColor = style.ForeColor;
		}

		// Styles carry no adornments or font changes (HighlightingStyle.HasAdornments/HasFontChange).
		internal void ApplyHighlightingStyleAdornments(HighlightingStyle style) { }
		internal void ApplyHighlightingStyleFont(HighlightingStyle style) { }
	}

	public class SpanIndicatorLayer : IEnumerable
	{
		string key;
		int displayPriority;
		bool visible = true;
		Document document;
		ArrayList indicators = new ArrayList();

		public SpanIndicatorLayer(string key, int displayPriority)
		{
			this.key = key;
			this.displayPriority = displayPriority;
		}

		public string Key { get { return key; } }
		public int DisplayPriority { get { return displayPriority; } }
		public bool IsBound { get { return document != null; } }
		public object SyncRoot { get { return indicators.SyncRoot; } }
		public int Count { get { return indicators.Count; } }

		public bool Visible { get { return visible; } set { visible = value; Changed(); } }

		internal bool HasFontChange
		{
			get
			{
				foreach (SpanIndicator indicator in indicators)
					if (indicator.HasFontChange)
						return true;
				return false;
			}
		}

		/// <summary>Binds the layer to a document (null unbinds); called by SpanIndicatorLayerCollection.</summary>
		internal void a(Document document)
		{
			this.document = document;
		}

		public void Add(SpanIndicator indicator, TextRange textRange)
		{
			indicator.textRange = textRange;
			indicator.layer = this;
			indicators.Add(indicator);
			Changed();
		}

		public void Add(SpanIndicator indicator, int offset, int length)
		{
			Add(indicator, new TextRange(offset, offset + length));
		}

		public void Remove(SpanIndicator indicator)
		{
			indicators.Remove(indicator);
			indicator.layer = null;
			Changed();
		}

		public void Clear()
		{
			foreach (SpanIndicator indicator in indicators)
				indicator.layer = null;
			indicators.Clear();
			Changed();
		}

		/// <summary>The indicators that overlap the range.</summary>
		public SpanIndicator[] GetIndicatorsForTextRange(TextRange textRange)
		{
			ArrayList list = new ArrayList();
			foreach (SpanIndicator indicator in indicators)
				if (indicator.textRange.FirstOffset < textRange.LastOffset && indicator.textRange.LastOffset > textRange.FirstOffset)
					list.Add(indicator);
			return (SpanIndicator[])list.ToArray(typeof(SpanIndicator));
		}

		public IEnumerator GetEnumerator()
		{
			return indicators.GetEnumerator();
		}

		/// <summary>Keeps indicators on their text after an edit; drops those whose text was deleted.</summary>
		internal void Shift()
		{
			for (int i = indicators.Count - 1; i >= 0; i--)
			{
				SpanIndicator indicator = (SpanIndicator)indicators[i];
				TextRange old = indicator.textRange;
				indicator.textRange = new TextRange(document.Shift(old.StartOffset), document.Shift(old.EndOffset));
				if (indicator.textRange.StartOffset == indicator.textRange.EndOffset && old.StartOffset != old.EndOffset)
				{
					indicators.RemoveAt(i);
					indicator.layer = null;
				}
			}
		}

		void Changed()
		{
			if (document != null)
				document.OnInvalidated();
		}
	}
}

namespace QuaneniaSoftware.Drawing
{
	internal struct UIColor
	{
		Color color;

		UIColor(Color color)
		{
			this.color = color;
		}

		/// <summary>The colour amount of the way from color1 to color2.</summary>
		internal static UIColor FromMix(Color color1, Color color2, float amount)
		{
			return new UIColor(Color.FromArgb(Mix(color1.A, color2.A, amount), Mix(color1.R, color2.R, amount),
				Mix(color1.G, color2.G, amount), Mix(color1.B, color2.B, amount)));
		}

		static int Mix(int value1, int value2, float amount)
		{
			return (int)(value1 + (value2 - value1) * amount);
		}

		internal Color ToColor()
		{
			return color;
		}
	}
}
