// Stand-in for the Siberix PDF library's text layout (Style, TextAlignment, Text.Flow, Text.Area, Text.Hyperlink).
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Siberix.PDF.Fonts;
using Siberix.PDF.Graphics;

namespace Siberix.PDF.Layout
{
	public enum TextAlignment
	{
		Left,
		Justify
	}

	/// <summary>Font and brush of a piece of text.</summary>
	public class Style
	{
		public Font Font { get; set; }
		public Brush Brush { get; set; }
	}
}

namespace Siberix.PDF.Layout.Text
{
	/// <summary>Link target of a piece of text.</summary>
	public class Hyperlink
	{
		public Hyperlink(string uri)
		{
			Uri = uri;
		}

		public string Uri { get; private set; }
	}

	/// <summary>Text that flows over one area after another; each piece keeps the style and alignment it was added with.</summary>
	public class Flow
	{
		internal class Piece
		{
			public int Kind;				// Word, Space or Break
			public string Text;
			public Style Style;
			public TextAlignment Alignment;
			public Hyperlink Link;
		}
		internal const int Word = 0, Space = 1, Break = 2;

		private readonly List<Piece> pieces = new List<Piece>();
		private int next;					// first piece not yet laid out
		private bool continuesLine;			// the last line laid out was wrapped, not ended by a line break

		public Flow()
		{
			Style = new Style();
			Alignment = TextAlignment.Left;
		}

		public Style Style { get; set; }
		public TextAlignment Alignment { get; set; }

		public void AddContent(string text)
		{
			AddContent(text, Style, null);
		}

		public void AddContent(string text, Style style)
		{
			AddContent(text, style, null);
		}

		public void AddContent(string text, Style style, Hyperlink link)
		{
			if (text == null) return;
			text = text.Replace("\r\n", "\n").Replace('\r', '\n');
			StringBuilder word = new StringBuilder();
			foreach (char c in text)
			{
				if (c == ' ' || c == '\t' || c == '\n')
				{
					AddWord(word, style, link);
					Add(c == '\n' ? Break : Space, " ", style, link);
				}
				else if (c >= ' ')
				{
					word.Append(c);
				}
			}
			AddWord(word, style, link);
		}

		private void AddWord(StringBuilder word, Style style, Hyperlink link)
		{
			if (word.Length == 0) return;
			Add(Word, word.ToString(), style, link);
			word.Length = 0;
		}

		private void Add(int kind, string text, Style style, Hyperlink link)
		{
			pieces.Add(new Piece { Kind = kind, Text = text, Style = style, Alignment = Alignment, Link = link });
		}

		/// <summary>Lays out as much of the remaining text as fits into the area (drawn by area.Draw);
		/// true when all of it fitted.</summary>
		public bool Measure(Area area, PageGraphics graphics)
		{
			area.Lines.Clear();
			area.Flow = this;
			float top = 0f;
			while (next < pieces.Count)
			{
				int start = next;
				bool wrapped;
				Area.Line line = NextLine(area.Width, out wrapped);
				// the first line of an area is taken even when it is too high, so that text always moves on
				if (top + line.Height > area.Height && area.Lines.Count > 0)
				{
					next = start;
					break;
				}
				line.Top = top;
				top += line.Height;
				area.Lines.Add(line);
				continuesLine = wrapped;
			}
			return next >= pieces.Count;
		}

		private Area.Line NextLine(float width, out bool wrapped)
		{
			Area.Line line = new Area.Line();
			wrapped = false;
			float x = 0f, size = 0f;
			bool hasWord = false;
			if (continuesLine)
				while (next < pieces.Count && pieces[next].Kind == Space) next++;
			while (next < pieces.Count)
			{
				Piece p = pieces[next];
				if (p.Kind == Break)
				{
					size = System.Math.Max(size, SizeOf(p));
					next++;
					break;
				}
				float w = WidthOf(p, p.Text);
				if (p.Kind == Word && x + w > width)
				{
					if (hasWord)
					{
						wrapped = true;
						break;
					}
					// a word wider than the line is cut where the line ends
					int n = 1;
					while (n < p.Text.Length && x + WidthOf(p, p.Text.Substring(0, n + 1)) <= width) n++;
					if (n < p.Text.Length)
					{
						Piece rest = new Piece { Kind = Word, Text = p.Text.Substring(n), Style = p.Style, Alignment = p.Alignment, Link = p.Link };
						p.Text = p.Text.Substring(0, n);
						pieces.Insert(next + 1, rest);
						w = WidthOf(p, p.Text);
						wrapped = true;
					}
				}
				if (p.Kind == Word && !hasWord)
				{
					hasWord = true;
					line.Justify = p.Alignment == TextAlignment.Justify;
				}
				line.Pieces.Add(p);
				line.Widths.Add(w);
				size = System.Math.Max(size, SizeOf(p));
				x += w;
				next++;
				if (wrapped) break;
			}
			// blanks at the end of a line take no room
			while (line.Pieces.Count > 0 && line.Pieces[line.Pieces.Count - 1].Kind == Space)
			{
				line.Pieces.RemoveAt(line.Pieces.Count - 1);
				x -= line.Widths[line.Widths.Count - 1];
				line.Widths.RemoveAt(line.Widths.Count - 1);
			}
			if (size == 0f) size = SizeOf(next > 0 ? pieces[next - 1] : null);
			line.Height = PageGraphics.LineHeight(size);
			line.Baseline = PageGraphics.LineBaseline(size);
			// the last line of a paragraph stays left aligned
			if (line.Justify && wrapped)
			{
				int blanks = 0;
				foreach (Piece p in line.Pieces) if (p.Kind == Space) blanks++;
				if (blanks > 0) line.WordSpacing = (width - x) / blanks;
			}
			else
			{
				line.Justify = false;
			}
			return line;
		}

		private Font FontOf(Piece p)
		{
			Style s = p != null && p.Style != null && p.Style.Font != null ? p.Style : Style;
			return s.Font ?? new Font("Helvetica", 12f);
		}

		private float SizeOf(Piece p) { return FontOf(p).SizeInPoints; }
		private float WidthOf(Piece p, string text) { return StandardFont.For(FontOf(p)).Width(text, SizeOf(p)); }

		internal Font FontFor(Piece p) { return FontOf(p); }
		internal Brush BrushFor(Piece p)
		{
			if (p.Style != null && p.Style.Brush != null) return p.Style.Brush;
			return Style != null && Style.Brush != null ? Style.Brush : Brushes.Black;
		}
	}

	/// <summary>A rectangle on a page (points from the top left corner) that a Flow fills by Measure and that Draw puts on the page.</summary>
	public class Area
	{
		internal class Line
		{
			public readonly List<Flow.Piece> Pieces = new List<Flow.Piece>();
			public readonly List<float> Widths = new List<float>();
			public float Top, Height, Baseline, WordSpacing;
			public bool Justify;
		}

		internal readonly List<Line> Lines = new List<Line>();
		internal Flow Flow;

		public float Top { get; set; }
		public float Left { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }

		public void Draw(PageGraphics graphics)
		{
			foreach (Line line in Lines)
			{
				float x = Left;
				int i = 0;
				while (i < line.Pieces.Count)
				{
					// pieces of one style and link are drawn as one string
					Flow.Piece first = line.Pieces[i];
					StringBuilder text = new StringBuilder();
					float width = 0f;
					int j = i;
					while (j < line.Pieces.Count && line.Pieces[j].Style == first.Style && line.Pieces[j].Link == first.Link)
					{
						text.Append(line.Pieces[j].Text);
						width += line.Widths[j] + (line.Pieces[j].Kind == Flow.Space ? line.WordSpacing : 0f);
						j++;
					}
					graphics.DrawText(x, Top + line.Top + line.Baseline, text.ToString(), Flow.FontFor(first), Flow.BrushFor(first), line.WordSpacing, width);
					if (first.Link != null)
						graphics.AddLink(x, Top + line.Top, width, line.Height, first.Link.Uri);
					x += width;
					i = j;
				}
			}
		}
	}
}
