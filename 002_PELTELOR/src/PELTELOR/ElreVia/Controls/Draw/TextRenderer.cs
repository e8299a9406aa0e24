/*
 * Measures and draws single-line text in a font given by its handle, as the syntax editor's chunks
 * and margin keep it. Font.FromHfont does not work under Mono, so every handle the editor makes
 * goes through ToHfont, which remembers the Font it belongs to; handles made elsewhere are looked up
 * with Font.FromHfont where that works (Windows).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Controls.Controls;

namespace PELTELOR.ElreVia.Controls.Draw
{
	public static class TextRenderer
	{
		private static readonly Dictionary<IntPtr, Font> s_fonts = new Dictionary<IntPtr, Font>();
		private static readonly Dictionary<(IntPtr, float, GraphicsUnit, float, char), float> s_charWidths =
			new Dictionary<(IntPtr, float, GraphicsUnit, float, char), float>();
		private static readonly StringFormat s_format = CreateFormat();

		private static StringFormat CreateFormat()
		{
			StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return format;
		}

		/// <summary>Returns a handle for <paramref name="font"/> and remembers the font behind it.</summary>
		public static IntPtr ToHfont(Font font)
		{
			IntPtr hfont = font.ToHfont();
			lock (s_fonts)
			{
				s_fonts[hfont] = font;
				s_charWidths.Clear();
			}
			return hfont;
		}

		/// <summary>The font behind a handle.</summary>
		public static Font GetFont(IntPtr hfont)
		{
			lock (s_fonts)
			{
				Font font;
				if (!s_fonts.TryGetValue(hfont, out font))
				{
					font = Font.FromHfont(hfont);
					s_fonts[hfont] = font;
				}
				return font;
			}
		}

		public static int GetWidth(Graphics g, IntPtr hfont, string s)
		{
			int[] positions;
			return GetWidth(g, hfont, s, out positions);
		}

		/// <summary>
		/// Returns the width of <paramref name="s"/>; <paramref name="positions"/> gets the x offset of
		/// each character from the start of the string.
		/// </summary>
		public static int GetWidth(Graphics g, IntPtr hfont, string s, out int[] positions)
		{
			positions = new int[s.Length];
			Font font = GetFont(hfont);
			float x = 0;
			for (int i = 0; i < s.Length; i++)
			{
				positions[i] = (int)Math.Round(x);
				x += GetCharWidth(g, hfont, font, s[i]);
			}
			return (int)Math.Round(x);
		}

		/// <summary>
		/// Draws <paramref name="s"/> at y; x is its left edge, centre or right edge as
		/// <paramref name="alignment"/> says.
		/// </summary>
		public static void Draw(Graphics g, int x, int y, Alignment alignment, IntPtr hfont, Color color, string s)
		{
			Font font = GetFont(hfont);
			if (alignment != Alignment.Left)
			{
				int nWidth = GetWidth(g, hfont, s);
				x -= alignment == Alignment.Right ? nWidth : nWidth / 2;
			}
			using (SolidBrush brush = new SolidBrush(color))
			{
				// A fixed-pitch font draws in one call; otherwise each character goes where GetWidth
				// places it, so carets and selections line up.
				if (GetCharWidth(g, hfont, font, 'i') == GetCharWidth(g, hfont, font, 'W'))
				{
					g.DrawString(s, font, brush, x, y, s_format);
					return;
				}
				float fx = x;
				for (int i = 0; i < s.Length; i++)
				{
					char ch = s[i];
					if (ch != ' ')
						g.DrawString(ch.ToString(), font, brush, fx, y, s_format);
					fx += GetCharWidth(g, hfont, font, ch);
				}
			}
		}

		private static float GetCharWidth(Graphics g, IntPtr hfont, Font font, char ch)
		{
			var key = (hfont, g.DpiX, g.PageUnit, g.PageScale, ch);
			lock (s_fonts)
			{
				float fWidth;
				if (!s_charWidths.TryGetValue(key, out fWidth))
				{
					fWidth = g.MeasureString(ch.ToString(), font, PointF.Empty, s_format).Width;
					if (fWidth <= 0 && ch == ' ')
						fWidth = g.MeasureString("x", font, PointF.Empty, s_format).Width;
					s_charWidths[key] = fWidth;
				}
				return fWidth;
			}
		}
	}
}
