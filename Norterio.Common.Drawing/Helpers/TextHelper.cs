/*
 * Text drawing shared by both games: white text at a point or centred across a width, the size
 * that wrapped text takes in a rectangle, and greedy word wrapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Norterio.Common.Drawing.Helpers
{
	public static class TextHelper
	{
		public static void DrawText(string text, Graphics gx, int x, int y, Font font)
		{
            gx.DrawString(text, font, new SolidBrush(Color.White), x, y);			
		}

		public static void DrawText(string text, Graphics gx, int y, Font font, int rectWidth)
		{
			SizeF size = gx.MeasureString(text, font);

			// Centres by half widths: width 240 and text 100 px wide give x 70. Text wider than
			// the width gives a negative x.
			int x = rectWidth / 2 - (int)size.Width / 2;

			DrawText(text, gx, x, y, font);
		}

		/// <summary>
		/// The size of the text wrapped at words within the rectangle's width; e.g. a long
		/// paragraph in a 220-wide box measures at most 220 wide and as many lines high as it
		/// wraps to.
		/// </summary>
		public static Size MeasureStringEx(Graphics gr, string text, Font font, Rectangle rect)
		{
			SizeF size = gr.MeasureString(text, font, rect.Width);
			return new Size((int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
		}

		/// <summary>
		/// Greedy wrap on single spaces: a word joins the current line unless the measured line
		/// would exceed maxSize.Width. Every line keeps its trailing space, and a word wider than
		/// the box still gets a line of its own. If the first word already overflows, an empty line
		/// comes first.
		/// </summary>
		public static List<String> GetLines(String s, Graphics g, Font f, Size maxSize)
		{
			List<String> lines = new List<String>();
			String[] words = s.Split(' ');
			String currentLine = "";
			String fullLine = String.Empty;
			for (int i = 0; i < words.Length; i++)
			{
				fullLine = currentLine + words[i] + " ";
				SizeF fullSize = g.MeasureString(fullLine, f);
				if (fullSize.Width > maxSize.Width)
				{
					lines.Add(currentLine);
					currentLine = words[i] + " ";
				}
				else
				{
					currentLine = fullLine;
				}
			}
			lines.Add(currentLine);
			return lines;
		}
	}
}
