/*
 * Shows a full-screen black dialog with an optional centred title, a wrapped white message and
 * image buttons drawn by hand: OK in Info mode, or Yes and No in Question mode. Each of these
 * buttons closes the dialog by setting DialogResult. The constructor fixes the mode, sizes the
 * buttons from the form height and paints them into an off-screen bitmap. Each OnPaint rebuilds
 * that bitmap, re-wraps MessageText into Lines for the current text box, draws title, text and
 * buttons, then copies it to the screen. Text taller than its box brings up Prev and Next, which
 * move CurrentFirstLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Color = System.Drawing.Color;
using Norterio.SetGame.Objects;
using Norterio.Common.CustomControls;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Localization;
using Norterio.Hangman;

namespace Norterio.SetGame
{
	/// <summary>
	/// The modes supported by the message box.
	/// </summary>
	public enum MessageBoxMode
	{
		Info,
		Question
	}

	[System.ComponentModel.DesignerCategory("")]
	public class ExtendedMessageBox:Form
	{
		// Required designer variable.
		private System.ComponentModel.IContainer components = null;

		#region Properties


		readonly ImageButton buttonNo;
		readonly ImageButton buttonOk;
		readonly ImageButton buttonNext;
		readonly ImageButton buttonPrev;
		readonly int buttonsTop;
		readonly ImageButton buttonYes;
		/// <summary>
		/// Off-screen surface that all drawing goes to before OnPaint copies offBitmap to the
		/// screen in one step; it is sized once from the form at construction.
		/// </summary>
		readonly Graphics gxBuffer;
		readonly Bitmap offBitmap;
		readonly Font titleFont;
		private Font messageFont;
		private string messageText;
		/// <summary>
		/// Only OnPaint sets this to true, and once set, Next and Prev are painted on every later
		/// paint.
		/// </summary>
		private bool showNextPrevButtons;
		private string currentText;
		private int currentFirstLine;
		/// <summary>
		/// Wrapped lines from TextHelper.GetLines, each ending in a space; it is null until the first
		/// OnPaint fills it.
		/// </summary>
		private List<string> lines;
		private Rectangle textRectangle;

		/// <summary>
		/// Read by the constructor to decide which buttons to create and by PaintAllButton to
		/// decide which to paint.
		/// </summary>
		public MessageBoxMode MessageBoxMode { get; set; }

		/// <summary>
		/// Plays the click only when the game options enable sounds.
		/// </summary>
		private void PlayClick()
		{
			if (GameManager.Instance.Options.EnableSounds)
			{
				SoundHelper.Instance.PlayClickSound();
			}
		}

		public string MessageText
		{
			get
			{
				return messageText;
			}
			// Picks the font by length: more than 20 characters gets 8 pt, so a 9-character text
			// like "Game over" gets 12 pt. The value must not be null, because its Length is read
			// here.
			set
			{
				messageText = value;

				if (messageText.Length > 20)
				{
					messageFont = new Font("Tahoma", 8F, FontStyle.Bold);
				}
				else
				{
					messageFont = new Font("Tahoma", 12F, FontStyle.Bold);
				}
			}
		}

		private int CurrentFirstLine
		{
			get
			{
				return currentFirstLine;
			}
			// Out-of-range values are ignored: with 5 lines only 0 to 4 are kept, so Prev at 0 and
			// Next at 4 leave the value unchanged. Lines must already be filled by a paint.
			set
			{
				if (value < 0 ||
					value > Lines.Count - 1)
				{
					return;
				}
				else
				{
					currentFirstLine = value;
				}
			}
		}

		public string CurrentText
		{
			// Joins the lines from CurrentFirstLine to the end with no separators, since each line
			// keeps its trailing space and DrawString wraps the text again inside its rectangle.
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				for (int i = CurrentFirstLine;
					  i < Lines.Count;
					  i++)
				{
					sb.Append(Lines[i]);
				}

				return sb.ToString();
			}
		}

		public List<string> Lines
		{
			get
			{
				return lines;
			}
		}

		public string MessageTitle { get; set; }

		#endregion

		#region Ctors

		public ExtendedMessageBox()
			: this(MessageBoxMode.Info)
		{
		}

		public ExtendedMessageBox(MessageBoxMode mode)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			MessageBoxMode = mode;
			// The buffer takes the form's size at this moment, and later drawing is clipped to it.
			offBitmap = new Bitmap(Width, Height);
			gxBuffer = Graphics.FromImage(offBitmap);

			// Buttons are 40 px square on forms up to 320 px high and 60 px above that; with
			// Height 320, buttonsTop is 320 - 40 - 20 = 260.
			int buttonWidth = Height <= 320 ? 40 : 60;
			int buttonHeight = Height <= 320 ? 40 : 60;

			buttonsTop = Height - buttonHeight - 20;
			titleFont = UIHelper.GetTitleFont(Width, Height);

			// Prev sits at x 20 and Next one button width plus 20 further right, at 80 with 40 px
			// buttons. Both are created in every mode but painted only when paging is on.
			buttonPrev = new ImageButton(this, new Point(20, buttonsTop));
			buttonPrev.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.back.png"));
			buttonPrev.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.back.png"));
			buttonPrev.Width = buttonWidth;
			buttonPrev.Height = buttonHeight;
			buttonPrev.Click += new EventHandler(buttonPrev_Click);
			buttonPrev.BeforeClick += new EventHandler(button_BeforeClick);


			buttonNext = new ImageButton(this, new Point(20 + buttonWidth + 20, buttonsTop));
			buttonNext.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.next.png"));
			buttonNext.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.next.png"));
			buttonNext.Width = buttonWidth;
			buttonNext.Height = buttonHeight;
			buttonNext.Click += new EventHandler(buttonNext_Click);
			buttonNext.BeforeClick += new EventHandler(button_BeforeClick);

			switch (MessageBoxMode)
			{
				case MessageBoxMode.Info:
					buttonOk = new ImageButton(this, new Point(Width - buttonWidth - 20, buttonsTop));
					buttonOk.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.ok.bmp"));
					buttonOk.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.ok_pressed.bmp"));
					buttonOk.Width = buttonWidth;
					buttonOk.Height = buttonHeight;
					buttonOk.Click += new EventHandler(buttonOk_Click);
					buttonOk.BeforeClick += new EventHandler(button_BeforeClick);
					break;
				case MessageBoxMode.Question:
					// Yes and No are anchored to the right edge: with Width 240 and 40 px buttons,
					// Yes is at 240 - 120 = 120 and No at 180. Image names come from the localized
					// button name, with a separate pressed image.
					buttonYes = new ImageButton(this, new Point(Width - (buttonWidth + 20) * 2, buttonsTop));
					buttonYes.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp." + LocalizationHelper.GetLocalizedButtonName("yes", false) + ".bmp"));
					buttonYes.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp." + LocalizationHelper.GetLocalizedButtonName("yes", true) + ".bmp"));
					buttonYes.Width = buttonWidth;
					buttonYes.Height = buttonHeight;
					buttonYes.Click += new EventHandler(buttonYes_Click);
					buttonYes.BeforeClick += new EventHandler(button_BeforeClick);

					buttonNo = new ImageButton(this, new Point(Width - buttonWidth - 20, buttonsTop));
					buttonNo.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp." + LocalizationHelper.GetLocalizedButtonName("no", false) + ".bmp"));
					buttonNo.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp." + LocalizationHelper.GetLocalizedButtonName("no", true) + ".bmp"));
					buttonNo.Width = buttonWidth;
					buttonNo.Height = buttonHeight;
					buttonNo.Click += new EventHandler(buttonNo_Click);
					buttonNo.BeforeClick += new EventHandler(button_BeforeClick);
					break;
			}

			PaintAllButton();
		}

		#endregion

		#region Events

		/// <summary>
		/// Moving the first line and invalidating only the text area triggers OnPaint, which
		/// redraws from the new CurrentFirstLine.
		/// </summary>
		private void buttonPrev_Click(object sender, EventArgs e)
		{
			CurrentFirstLine--;
			Invalidate(textRectangle);
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			CurrentFirstLine++;
			Invalidate(textRectangle);
		}

		/// <summary>
		/// Shared by every button, so each click sound plays before that button's Click handler.
		/// </summary>
		private void button_BeforeClick(object sender, EventArgs e)
		{
			PlayClick();
		}

		/// <summary>
		/// Setting DialogResult on a form shown with ShowDialog closes it, and ShowDialog returns
		/// this value.
		/// </summary>
		private void buttonNo_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.No;
		}

		private void buttonYes_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			// The whole buffer is rebuilt on every paint and copied out whole, even when only a
			// region was invalidated.
			gxBuffer.Clear(BackColor);
			SizeF size = gxBuffer.MeasureString(MessageText, messageFont);

			var drawFormat = new StringFormat { Alignment = StringAlignment.Center };
			Rectangle rect = ClientRectangle;

			// A message whose unwrapped width fits the form is centred vertically above the
			// buttons: with buttonsTop 260 and text 20 px high, rect moves down 120. Wider text
			// starts 50 px down under a title, or 10 px without one.
			if (size.Width <= Width)
			{
				rect.Offset(0, (int)(buttonsTop - size.Height) / 2);
			}
			else
			{
				if (!string.IsNullOrEmpty(MessageTitle))
				{
					rect.Offset(0, 50);
				}
				else
				{
					rect.Offset(0, 10);
				}
			}

			if (!string.IsNullOrEmpty(MessageTitle))
			{
				TextHelper.DrawText(MessageTitle, gxBuffer, 10, titleFont, Width);
			}

			// A null title measures as zero height, so the text box then starts at y 20.
			Size titleSize = MessageTitle != null ?
				TextHelper.MeasureStringEx(gxBuffer, MessageTitle, titleFont, new Rectangle(0, 10, Width, Height - 10)) :
				new Size(0, 0);

			// The text box runs from 20 px below the title to 10 px above the buttons, with 10 px
			// side margins. A title 18 px high and buttonsTop 260 give a box at y 38 that is 212
			// high.
			textRectangle = new Rectangle(10, titleSize.Height + 20, Width - 20, buttonsTop - titleSize.Height - 30);

			Size txtSize = TextHelper.MeasureStringEx(gxBuffer, MessageText, messageFont, textRectangle);
			// Lines is recomputed on every paint from the current box, so CurrentFirstLine always
			// indexes the latest wrapping.
			lines = TextHelper.GetLines(MessageText, gxBuffer, messageFont, textRectangle.Size);

			// Text taller than its box is drawn from CurrentFirstLine inside the box and turns
			// paging on. Shorter text is drawn in rect at the offset chosen above.
			if (txtSize.Height > textRectangle.Height)
			{
				showNextPrevButtons = true;
				gxBuffer.DrawString(CurrentText, messageFont, Brushes.White, textRectangle, drawFormat);
			}
			else
			{
				gxBuffer.DrawString(CurrentText, messageFont, Brushes.White, rect, drawFormat);
			}

			PaintAllButton();
			e.Graphics.DrawImage(offBitmap, 0, 0);
			drawFormat.Dispose();
		}

		/// <summary>
		/// Draws the mode's buttons, and Next and Prev when paging is on, into the buffer rather
		/// than onto the screen.
		/// </summary>
		private void PaintAllButton()
		{
			switch (MessageBoxMode)
			{
				case MessageBoxMode.Info:
					buttonOk.Paint(gxBuffer);
					break;
				case MessageBoxMode.Question:
					buttonNo.Paint(gxBuffer);
					buttonYes.Paint(gxBuffer);
					break;
			}

			if (showNextPrevButtons)
			{
				buttonNext.Paint(gxBuffer);
				buttonPrev.Paint(gxBuffer);
			}
		}

		#endregion

		#region WindowsForms

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				gxBuffer.Dispose();
				offBitmap.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ExtendedMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "ExtendedMessageBox";
			this.Text = "Message";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);

		}

		#endregion
	}
}
