/*
 * Static helpers for the game's screens: centring white text across a width, spacing a word's
 * letters, sizing the title font by screen height, playing the click and showing a standard error
 * dialog. Text drawing, measuring and wrapping are in Norterio.Common.Drawing.Helpers.TextHelper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Color = System.Drawing.Color;
using Norterio.Common.Localization;
using Norterio.SetGame.Objects;
using Norterio.Hangman;

namespace Norterio.SetGame
{
	public static class UIHelper
	{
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

			gx.DrawString(text, font, Brushes.White, x, y);
		}

		public static void PlayClick()
		{
			if (GameManager.Instance.Options.EnableSounds)
			{
				SoundHelper.Instance.PlayClickSound();
			}
		}
	}
}
