// Stand-in for the Siberix PDF library's page graphics: text and lines drawn onto a page's content stream.
using System.Drawing;
using System.Text;
using Siberix.PDF.Fonts;

namespace Siberix.PDF.Graphics
{
	/// <summary>Drawing surface of a page. Coordinates are in points from the page's top left corner.</summary>
	public class PageGraphics
	{
		private readonly Page page;
		private readonly StringBuilder pending = new StringBuilder();

		internal PageGraphics(Page page)
		{
			this.page = page;
			Font = new Font("Helvetica", 12f);
			Brush = new SolidBrush(Color.Black);
		}

		public Font Font { get; set; }
		public Brush Brush { get; set; }

		/// <summary>Width of the text in the current font.</summary>
		public float StringWidth(string text)
		{
			return StandardFont.For(Font).Width(text, Font.SizeInPoints);
		}

		/// <summary>Draws one line of text in the current font and brush; y is the top of the line.</summary>
		public void DrawSolidString(float x, float y, string text)
		{
			float size = Font.SizeInPoints;
			DrawText(x, y + LineBaseline(size), text, Font, Brush, 0f, StringWidth(text));
		}

		/// <summary>Writes what was drawn since the last call into the page's content.</summary>
		public void Flush()
		{
			page.Content.Append(pending.ToString());
			pending.Length = 0;
		}

		// height of a line of text and the distance of its baseline from the line's top
		internal static float LineHeight(float size) { return size * 1.2f; }
		internal static float LineBaseline(float size) { return size * ((LineHeight(1f) - StandardFont.Ascent - StandardFont.Descent) / 2f + StandardFont.Ascent); }

		/// <summary>Text at a baseline (top-down y), with word spacing; underlined when the font is; width is the drawn width.</summary>
		internal void DrawText(float x, float baseline, string text, Font font, Brush brush, float wordSpacing, float width)
		{
			StandardFont f = StandardFont.For(font);
			float size = font.SizeInPoints;
			float y = page.Height - baseline;
			string color = ColorOf(brush);
			pending.Append("BT /").Append(f.ResourceName).Append(' ').Append(Document.Num(size)).Append(" Tf ")
				.Append(color).Append(" rg ").Append(Document.Num(wordSpacing)).Append(" Tw ")
				.Append(Document.Num(x)).Append(' ').Append(Document.Num(y)).Append(" Td ")
				.Append(StandardFont.Literal(text)).Append(" Tj ET\n");
			if (font.Underline)
			{
				float uy = y - size * 0.15f;
				pending.Append(color).Append(" RG ").Append(Document.Num(size * 0.05f)).Append(" w ")
					.Append(Document.Num(x)).Append(' ').Append(Document.Num(uy)).Append(" m ")
					.Append(Document.Num(x + width)).Append(' ').Append(Document.Num(uy)).Append(" l S\n");
			}
		}

		/// <summary>A link over a rectangle given top-down (left, top, width, height).</summary>
		internal void AddLink(float left, float top, float width, float height, string uri)
		{
			page.Links.Add(new System.Collections.Generic.KeyValuePair<float[], string>(
				new float[] { left, page.Height - top - height, left + width, page.Height - top }, uri));
		}

		private static string ColorOf(Brush brush)
		{
			Color c = brush is SolidBrush ? ((SolidBrush)brush).Color : Color.Black;
			return Document.Num(c.R / 255f) + " " + Document.Num(c.G / 255f) + " " + Document.Num(c.B / 255f);
		}
	}
}
