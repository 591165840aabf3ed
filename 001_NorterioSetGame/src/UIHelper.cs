/*
 * Static drawing helpers for the game's screens: centring white text horizontally, measuring
 * wrapped text through the native DrawText call, greedy word wrapping and sizing the title font by
 * screen height. They also show a standard error dialog. The measuring helper works on the
 * Graphics' native device context, so it gets that context and releases it around the call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using Norterio.Common.Localization;
using Norterio.SetGame.Objects;
using Norterio.Hangman;

namespace Norterio.SetGame
{
	public static class UIHelper
	{
		/// <summary>
		/// DrawText flags: DT_CALCRECT makes it only compute the rectangle without drawing, and
		/// DT_WORDBREAK wraps at word breaks within the given width.
		/// </summary>
		public static int DT_CALCRECT = 0x00000400;
		public static int DT_WORDBREAK = 0x00000010;

		[DllImport("coredll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("coredll.dll")]
		public extern static Int32 DrawText(IntPtr hdc, string lpStr, Int32 nCount, ref RECT lpRect, Int32 wFormat);


		/// <summary>
		/// Shows the localized generalErrorInfo message in an Info dialog and waits until it
		/// closes; the exception's own details are not shown.
		/// </summary>
		public static void ShowError(Exception exception)
		{
			using (ExtendedMessageBox messageBox = new ExtendedMessageBox(MessageBoxMode.Info))
			{
				messageBox.MessageText = ResourceManager.Instance.GetString("generalErrorInfo");
				messageBox.ShowDialog();
			}
		}

		public static Font GetTitleFont(int width, int height)
		{
			// Example: height 300 is over 240 but not over 320, so the title is 12 pt.
			int size = height <= 240 ? 10 : height <= 320 ? 12 : 14;

			return new Font("Tahoma", size, FontStyle.Regular);
		}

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
		/// Example: "SET" becomes "S E T ", with a trailing space.
		/// </summary>
		public static string GetWordWithSpaces(string word)
		{
			StringBuilder sb = new StringBuilder(word.Length * 2);
			foreach (char letter in word)
			{
				sb.Append(letter);
				sb.Append(' ');
			}
			return sb.ToString();
		}

		public static void DrawText(int width, string text, Graphics gx, int y, Font font)
		{
			SizeF size = gx.MeasureString(text, font);

			int x = width / 2 - (int)size.Width / 2;

			gx.DrawString(text, font, new SolidBrush(Color.White), x, y);
		}

		public static void PlayClick()
		{
			if (GameManager.Instance.Options.EnableSounds)
			{
				SoundHelper.Instance.PlayClickSound();
			}
		}

		public static Size MeasureStringEx(Graphics gr, string text, Font font, Rectangle rect)
		{
			RECT r = new RECT();
			r.left = rect.Left;
			r.right = rect.Right;
			r.bottom = rect.Bottom;


			r.right = rect.Right;
			// The old font is put back and the device context released before returning, because
			// the Graphics cannot be used while its HDC is held.
			IntPtr hfont = font.ToHfont();
			IntPtr hdc = gr.GetHdc();
			IntPtr oldFont = SelectObject(hdc, hfont);
			int format = DT_CALCRECT | DT_WORDBREAK;


			DrawText(hdc, text, text.Length, ref r, format);
			SelectObject(hdc, oldFont);
			gr.ReleaseHdc(hdc);
			return new Size(r.right - r.left, r.bottom - r.top);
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
