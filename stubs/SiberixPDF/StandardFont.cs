// Stand-in for the Siberix PDF library's fonts: the standard Type1 fonts Helvetica and Helvetica-Bold with WinAnsi encoding.
using System.Text;

namespace Siberix.PDF.Fonts
{
	/// <summary>A standard PDF font (not embedded), its metrics and its WinAnsi encoding.</summary>
	public sealed class StandardFont
	{
		public static readonly StandardFont Helvetica = new StandardFont("Helvetica", "F1", new short[] {
			278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
			556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
			1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
			667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
			333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
			556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584, 0,
			556, 0, 222, 556, 333, 1000, 556, 556, 333, 1000, 667, 333, 1000, 0, 611, 0,
			0, 222, 222, 333, 333, 350, 556, 1000, 333, 1000, 500, 333, 944, 0, 500, 667,
			278, 333, 556, 556, 556, 556, 260, 556, 333, 737, 370, 556, 584, 333, 737, 333,
			400, 584, 333, 333, 333, 556, 537, 278, 333, 333, 365, 556, 834, 834, 834, 611,
			667, 667, 667, 667, 667, 667, 1000, 722, 667, 667, 667, 667, 278, 278, 278, 278,
			722, 722, 778, 778, 778, 778, 778, 584, 778, 722, 722, 722, 722, 667, 667, 611,
			556, 556, 556, 556, 556, 556, 889, 500, 556, 556, 556, 556, 278, 278, 278, 278,
			556, 556, 556, 556, 556, 556, 556, 584, 611, 556, 556, 556, 556, 500, 556, 500 });
		public static readonly StandardFont HelveticaBold = new StandardFont("Helvetica-Bold", "F2", new short[] {
			278, 333, 474, 556, 556, 889, 722, 238, 333, 333, 389, 584, 278, 333, 278, 278,
			556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 333, 333, 584, 584, 584, 611,
			975, 722, 722, 722, 722, 667, 611, 778, 722, 278, 556, 722, 611, 833, 722, 778,
			667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 333, 278, 333, 584, 556,
			333, 556, 611, 556, 611, 556, 333, 611, 611, 278, 278, 556, 278, 889, 611, 611,
			611, 611, 389, 556, 333, 611, 556, 778, 556, 556, 500, 389, 280, 389, 584, 0,
			556, 0, 278, 556, 500, 1000, 556, 556, 333, 1000, 667, 333, 1000, 0, 611, 0,
			0, 278, 278, 500, 500, 350, 556, 1000, 333, 1000, 556, 333, 944, 0, 500, 667,
			278, 333, 556, 556, 556, 556, 280, 556, 333, 737, 370, 556, 584, 333, 737, 333,
			400, 584, 333, 333, 333, 611, 556, 278, 333, 333, 365, 556, 834, 834, 834, 611,
			722, 722, 722, 722, 722, 722, 1000, 722, 667, 667, 667, 667, 278, 278, 278, 278,
			722, 722, 778, 778, 778, 778, 778, 584, 778, 722, 722, 722, 722, 667, 667, 611,
			556, 556, 556, 556, 556, 556, 889, 556, 556, 556, 556, 556, 278, 278, 278, 278,
			611, 611, 611, 611, 611, 611, 611, 584, 611, 611, 611, 611, 611, 556, 611, 556 });

		// Unicode of the WinAnsi codes 0x80-0x9F (0 = not defined)
		private static readonly char[] winAnsi80 = {
			'\u20AC', '\0', '\u201A', '\u0192', '\u201E', '\u2026', '\u2020', '\u2021', '\u02C6', '\u2030', '\u0160', '\u2039', '\u0152', '\0', '\u017D', '\0',
			'\0', '\u2018', '\u2019', '\u201C', '\u201D', '\u2022', '\u2013', '\u2014', '\u02DC', '\u2122', '\u0161', '\u203A', '\u0153', '\0', '\u017E', '\u0178' };

		public const float Ascent = 0.718f;
		public const float Descent = 0.207f;

		private readonly short[] widths;	// codes 32-255, in 1/1000 em

		private StandardFont(string baseFont, string resourceName, short[] widths)
		{
			BaseFont = baseFont;
			ResourceName = resourceName;
			this.widths = widths;
		}

		public string BaseFont { get; private set; }
		public string ResourceName { get; private set; }

		public static StandardFont For(System.Drawing.Font font)
		{
			return font != null && font.Bold ? HelveticaBold : Helvetica;
		}

		/// <summary>WinAnsi code of a character; '?' for characters the encoding lacks.</summary>
		public static byte Encode(char c)
		{
			if (c == '\t' || c == '\u00A0') return 32;
			if ((c >= 32 && c < 127) || (c >= 0xA0 && c <= 0xFF)) return (byte)c;
			for (int i = 0; i < winAnsi80.Length; i++)
				if (winAnsi80[i] == c && c != '\0') return (byte)(0x80 + i);
			return (byte)'?';
		}

		public float Width(string text, float size)
		{
			int sum = 0;
			foreach (char c in text)
			{
				int code = Encode(c);
				sum += widths[code - 32];
			}
			return sum * size / 1000f;
		}

		/// <summary>The text as a PDF literal string in WinAnsi.</summary>
		public static string Literal(string text)
		{
			StringBuilder sb = new StringBuilder("(");
			foreach (char c in text)
			{
				byte b = Encode(c);
				if (b == '(' || b == ')' || b == '\\') sb.Append('\\').Append((char)b);
				else if (b < 128) sb.Append((char)b);
				else sb.Append('\\').Append(System.Convert.ToString(b, 8));
			}
			return sb.Append(')').ToString();
		}
	}
}
