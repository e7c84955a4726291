// Stand-in for the Siberix PDF library's document model (Document, DocumentOption, Info, Pages, Page), writing plain PDF 1.4.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using Siberix.PDF.Fonts;

namespace Siberix.PDF
{
	/// <summary>Document options. This writer honours the compression flags; the others leave a plain PDF 1.4 file unchanged
	/// (the standard fonts have no font program to embed).</summary>
	[Flags]
	public enum DocumentOption
	{
		None = 0,
		EmbedFonts = 1,
		UseCompression = 2,
		Compress = 4,
		Repair = 8,
		RepeatDocumentOpenAction = 16,
		UseCrossReferenceStreams = 32,
		Cropbar = 64,
		Width64k = 128
	}

	/// <summary>The document's Info dictionary, custom properties included.</summary>
	public class DocumentInfo
	{
		internal readonly List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();

		public string Title { get; set; }
		public string Subject { get; set; }
		public string Author { get; set; }
		public string Keywords { get; set; }
		public string Creator { get; set; }

		public void AddProperty(string name, string value)
		{
			Properties.Add(new KeyValuePair<string, string>(name, value));
		}
	}

	public class Page
	{
		private readonly Siberix.PDF.Graphics.PageGraphics graphics;
		internal readonly StringBuilder Content = new StringBuilder();
		internal readonly List<KeyValuePair<float[], string>> Links = new List<KeyValuePair<float[], string>>();

		internal Page(float width, float height)
		{
			Width = width;
			Height = height;
			graphics = new Siberix.PDF.Graphics.PageGraphics(this);
		}

		public float Width { get; private set; }
		public float Height { get; private set; }
		public Siberix.PDF.Graphics.PageGraphics Graphics { get { return graphics; } }
	}

	public class PageCollection
	{
		// A4 in points, the size of pages added without one
		public const float DefaultWidth = 595f, DefaultHeight = 842f;
		internal readonly List<Page> Items = new List<Page>();

		public Page AddPage()
		{
			return AddPage(DefaultWidth, DefaultHeight);
		}

		public Page AddPage(float width, float height)
		{
			Page page = new Page(width, height);
			Items.Add(page);
			return page;
		}

		public int Count { get { return Items.Count; } }
	}

	public class Document
	{
		private readonly DocumentInfo info = new DocumentInfo();
		private readonly PageCollection pages = new PageCollection();

		public DocumentOption Options { get; set; }
		public DocumentInfo Info { get { return info; } }
		public PageCollection Pages { get { return pages; } }

		/// <summary>Writes the document as PDF 1.4 to the stream.</summary>
		public void Generate(Stream stream)
		{
			bool compress = (Options & (DocumentOption.UseCompression | DocumentOption.Compress)) != 0;
			List<byte[]> objects = new List<byte[]>();
			// 1 catalog, 2 page tree, 3/4 fonts, 5 info; pages from 6 on
			objects.Add(null); objects.Add(null);
			objects.Add(Ascii(FontObject(StandardFont.Helvetica)));
			objects.Add(Ascii(FontObject(StandardFont.HelveticaBold)));
			objects.Add(Ascii(InfoObject()));
			StringBuilder kids = new StringBuilder();
			foreach (Page page in pages.Items)
			{
				page.Graphics.Flush();
				int pageNo = objects.Count + 1;
				objects.Add(null);
				int contentNo = objects.Count + 1;
				objects.Add(StreamObject(Ascii(page.Content.ToString()), compress));
				StringBuilder annots = new StringBuilder();
				foreach (KeyValuePair<float[], string> link in page.Links)
				{
					objects.Add(Ascii("<< /Type /Annot /Subtype /Link /Rect [" + Num(link.Key[0]) + " " + Num(link.Key[1]) + " " + Num(link.Key[2]) + " " + Num(link.Key[3])
						+ "] /Border [0 0 0] /A << /S /URI /URI " + UriLiteral(link.Value) + " >> >>"));
					annots.Append(objects.Count).Append(" 0 R ");
				}
				objects[pageNo - 1] = Ascii("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Num(page.Width) + " " + Num(page.Height) + "]"
					+ " /Resources << /Font << /F1 3 0 R /F2 4 0 R >> /ProcSet [/PDF /Text] >> /Contents " + contentNo + " 0 R"
					+ (annots.Length > 0 ? " /Annots [" + annots.ToString().TrimEnd() + "]" : "") + " >>");
				kids.Append(pageNo).Append(" 0 R ");
			}
			objects[0] = Ascii("<< /Type /Catalog /Pages 2 0 R >>");
			objects[1] = Ascii("<< /Type /Pages /Kids [" + kids.ToString().TrimEnd() + "] /Count " + pages.Items.Count + " >>");

			MemoryStream ms = new MemoryStream();
			Write(ms, Ascii("%PDF-1.4\n%"));
			Write(ms, new byte[] { 0xE2, 0xE3, 0xCF, 0xD3, (byte)'\n' });
			long[] offsets = new long[objects.Count];
			for (int i = 0; i < objects.Count; i++)
			{
				offsets[i] = ms.Position;
				Write(ms, Ascii((i + 1) + " 0 obj\n"));
				Write(ms, objects[i]);
				Write(ms, Ascii("\nendobj\n"));
			}
			long xref = ms.Position;
			StringBuilder sb = new StringBuilder();
			sb.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (long o in offsets) sb.Append(o.ToString("D10")).Append(" 00000 n \n");
			sb.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R /Info 5 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			Write(ms, Ascii(sb.ToString()));
			ms.WriteTo(stream);
			stream.Flush();
		}

		private static string FontObject(StandardFont font)
		{
			return "<< /Type /Font /Subtype /Type1 /BaseFont /" + font.BaseFont + " /Encoding /WinAnsiEncoding >>";
		}

		private string InfoObject()
		{
			StringBuilder sb = new StringBuilder("<<");
			AppendEntry(sb, "Title", info.Title);
			AppendEntry(sb, "Subject", info.Subject);
			AppendEntry(sb, "Author", info.Author);
			AppendEntry(sb, "Keywords", info.Keywords);
			AppendEntry(sb, "Creator", info.Creator);
			foreach (KeyValuePair<string, string> p in info.Properties) AppendEntry(sb, p.Key, p.Value);
			return sb.Append(" >>").ToString();
		}

		private static void AppendEntry(StringBuilder sb, string key, string value)
		{
			if (value == null) return;
			sb.Append(" /").Append(Name(key)).Append(' ').Append(TextString(value));
		}

		/// <summary>A PDF name; characters outside the regular ones as #xx.</summary>
		private static string Name(string name)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				if (b > 32 && b < 127 && "()<>[]{}/%#".IndexOf((char)b) < 0) sb.Append((char)b);
				else sb.Append('#').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		/// <summary>A text string: literal when plain ASCII, else UTF-16BE with byte order mark.</summary>
		private static string TextString(string value)
		{
			bool ascii = true;
			foreach (char c in value) if (c < 32 || c > 126) { ascii = false; break; }
			if (ascii) return "(" + value.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ")";
			StringBuilder sb = new StringBuilder("<FEFF");
			foreach (byte b in Encoding.BigEndianUnicode.GetBytes(value)) sb.Append(b.ToString("X2"));
			return sb.Append('>').ToString();
		}

		/// <summary>The URI as 7-bit ASCII literal: characters outside it and blanks percent-encoded as UTF-8.</summary>
		private static string UriLiteral(string uri)
		{
			StringBuilder sb = new StringBuilder("(");
			foreach (byte b in Encoding.UTF8.GetBytes(uri))
			{
				if (b <= 32 || b >= 127) sb.Append('%').Append(b.ToString("X2"));
				else if (b == '(' || b == ')' || b == '\\') sb.Append('\\').Append((char)b);
				else sb.Append((char)b);
			}
			return sb.Append(')').ToString();
		}

		private static byte[] StreamObject(byte[] data, bool compress)
		{
			string filter = "";
			if (compress)
			{
				data = Zlib(data);
				filter = " /Filter /FlateDecode";
			}
			MemoryStream ms = new MemoryStream();
			Write(ms, Ascii("<< /Length " + data.Length + filter + " >>\nstream\n"));
			Write(ms, data);
			Write(ms, Ascii("\nendstream"));
			return ms.ToArray();
		}

		/// <summary>zlib format (RFC 1950) around a deflate stream, as FlateDecode expects.</summary>
		private static byte[] Zlib(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			ms.WriteByte(0x78); ms.WriteByte(0x9C);
			using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true)) ds.Write(data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
			uint adler = (b << 16) | a;
			ms.WriteByte((byte)(adler >> 24)); ms.WriteByte((byte)(adler >> 16)); ms.WriteByte((byte)(adler >> 8)); ms.WriteByte((byte)adler);
			return ms.ToArray();
		}

		internal static string Num(float v)
		{
			return Math.Round(v, 3).ToString("0.###", CultureInfo.InvariantCulture);
		}

		private static byte[] Ascii(string s) { return Encoding.ASCII.GetBytes(s); }
		private static void Write(Stream s, byte[] b) { s.Write(b, 0, b.Length); }
	}
}
