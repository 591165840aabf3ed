/*
 * Shows the options dialog over the full screen: a language combo box and two check boxes, filled
 * from GameManager.Instance.Options, plus OK and Back image buttons. Controls sit on a fixed
 * vertical grid whose spacing depends on screen height. OK copies the control values back into the
 * shared options and closes with DialogResult.OK; Back closes with Cancel. The caller saves to
 * disk. Text and image buttons are drawn into a form-sized off-screen bitmap that each paint
 * copies to the screen, while the check boxes and combo box are real controls drawn by the system.
 */
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using Norterio.Common.Localization;
using Norterio.Common.CustomControls;
using Norterio.Common.Drawing.Helpers;
using Norterio.SetGame.Objects;
using Norterio.Hangman;

namespace Norterio.SetGame
{
    /// <summary>
    /// Settings dialog shown modally by the game form.
    /// </summary>
    public class OptionsMenu : Form
    {
        #region Fields

        private IContainer components;

        /// <summary>
        /// Margin and row spacing of the layout grid: 15 and 18 on screens up to 320 pixels high,
        /// 30 and 40 otherwise.
        /// </summary>
        private int iStart;
        private int iStepY;
        private readonly ImageButton buttonBack;

        /// <summary>
        /// Ten row anchors, all at the same x; rows 0, 2, 4 and 5 hold the title, language, sounds
        /// and simple-mode items.
        /// </summary>
        private readonly Point[] ButtonGridPosition = new Point[10];
        private readonly ImageButton buttonOk;
        private readonly int buttonsTop;

        /// <summary>
        /// Created once over offBitmap and reused for every paint of this dialog.
        /// </summary>
        private readonly Graphics gxBuffer;

        private readonly Bitmap offBitmap;

        private readonly Font titleFont;

        private readonly Font wordFont;

        #endregion

        #region Controls

        private ComboBox languageCombo;
        private System.Windows.Forms.CheckBox enableSoundsCheckBox;
        private System.Windows.Forms.CheckBox simpleModeCheckBox;
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetForegroundWindow", SetLastError = true)]
        internal static extern IntPtr GetForegroundWindow();
        #endregion
        #region Designer support methods

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OptionsMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "OptionsMenu";
            this.Text = "Options";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The grid must be built before the check boxes and combo box, which read their positions
        /// from it, and wordFont must exist before CreateCheckBox uses it.
        /// </summary>
        public OptionsMenu()
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            iStart = Height <= 320 ? 15 : 30;
            iStepY = Height <= 320 ? 18 : 40;

            // At Height 320 the rows start at y=15 and step by 18, so row 4 is at 15+72 = 87.
            ButtonGridPosition[0] = new Point(iStart, iStart);
            ButtonGridPosition[1] = new Point(iStart, iStart + iStepY);
            ButtonGridPosition[2] = new Point(iStart, iStart + iStepY * 2);
            ButtonGridPosition[3] = new Point(iStart, iStart + iStepY * 3);
            ButtonGridPosition[4] = new Point(iStart, iStart + iStepY * 4);
            ButtonGridPosition[5] = new Point(iStart, iStart + iStepY * 5);
            ButtonGridPosition[6] = new Point(iStart, iStart + iStepY * 6);
            ButtonGridPosition[7] = new Point(iStart, iStart + iStepY * 7);
            ButtonGridPosition[8] = new Point(iStart, iStart + iStepY * 8);
            ButtonGridPosition[9] = new Point(iStart, iStart + iStepY * 9);

			// Sized to the form after InitializeComponent, so it matches the maximized window.
			offBitmap = new Bitmap(Width, Height);
			gxBuffer = Graphics.FromImage(offBitmap);

            int buttonWidth = Height <= 320 ? 35 : 50;
            int buttonHeight = Height <= 320 ? 35 : 50;
		    
            // Both buttons sit 20 pixels above the bottom edge; with 50-pixel buttons on a
            // 640-high form that is y=570.
            buttonsTop = Height - buttonHeight - 20;

            // Both non-240 branches give 8pt; only screens 240 high or less get 7pt.
            wordFont = new Font("Tahoma", Height <= 240 ? 7 : Height <= 320 ? 8 : 8, FontStyle.Regular, GraphicsUnit.Point);

            //OK button
            buttonOk = new ImageButton(this, new Point(Width - (buttonWidth + 20) * 2, buttonsTop));
            // OK is placed two button slots left of the right edge; at width 480 with 50-pixel
            // buttons it starts at x=340 and Back at x=410.
            buttonOk.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.ok.bmp"));
            buttonOk.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.ok_pressed.bmp"));
			buttonOk.Width = buttonWidth;
			buttonOk.Height = buttonHeight;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            buttonOk.BeforeClick += new EventHandler(button_BeforeClick);

            //Back button
            buttonBack = new ImageButton(this, new Point(Width - buttonWidth - 20, buttonsTop));
            buttonBack.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.back.bmp"));
            buttonBack.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame.bmp.back_pressed.bmp"));
			buttonBack.Width = buttonWidth;
			buttonBack.Height = buttonHeight;
            buttonBack.Click += new EventHandler(buttonBack_Click);
            buttonBack.BeforeClick += new EventHandler(button_BeforeClick);

			// Sounds goes on grid row 4 and simple mode on row 5, each initialized from the
			// current options.
			addSoundsCheckBox();
            addSimpleModeCheckBox();

			titleFont = UIHelper.GetTitleFont(Width, Height);

			// Set as the form font so controls added afterwards without their own font, such as
			// the combo box, use it.
			Font = wordFont;
            
            addLanguageCombo();

			// Paints the buttons into the buffer once so it holds them before the first OnPaint.
			PaintAllButton();
		}

        void button_BeforeClick(object sender, EventArgs e)
        {
            PlayClick();
        }
		#endregion
        #region Create controls
		private void addSoundsCheckBox()
		{
			enableSoundsCheckBox = CreateCheckBox(GameManager.Instance.Options.EnableSounds, "soundsOption", 4);
		}

        private void addSimpleModeCheckBox()
        {
            simpleModeCheckBox = CreateCheckBox(GameManager.Instance.Options.SimpleMode, "simpleMode", 5);
        }

        /// <summary>
        /// The click sound plays only while sounds are enabled in the saved options, not the
        /// unsaved check box.
        /// </summary>
        private void PlayClick()
        {
            if (GameManager.Instance.Options.EnableSounds)
                SoundHelper.Instance.PlayClickSound();
        }

        /// <summary>
        /// The check box spans from its grid x to the form's right edge, with white text on black
        /// to match the drawn background.
        /// </summary>
        private System.Windows.Forms.CheckBox CreateCheckBox(bool isChecked, string resourceKey, int position)
		{
			System.Windows.Forms.CheckBox checkBox = new System.Windows.Forms.CheckBox()
			{
				Checked = isChecked,
				Text = ResourceManager.Instance.GetString(resourceKey),
				Top = ButtonGridPosition[position].Y,
				Left = ButtonGridPosition[position].X,
				BackColor = Color.Black,
				ForeColor = Color.White,
				Font = wordFont,
				Width = Width - ButtonGridPosition[position].X,
                Height = GetItemHeight()
			};

			Controls.Add(checkBox);

			return checkBox;
		}

        /// <summary>
        /// Row height matching the two layout scales: 35 pixels above 320 high, 17 otherwise.
        /// </summary>
        private int GetItemHeight()
        {
            return Height > 320 ? 35 : 17;
        }

        /// <summary>
        /// The combo sits on the language row, starting at the horizontal middle and a third of the
        /// form wide, to the right of the label drawn in OnPaint.
        /// </summary>
        private void addLanguageCombo()
        {
            languageCombo = new ComboBox();

            languageCombo.Items.Add("Russian");
            languageCombo.Items.Add("English"); 
           
            // Preselects the entry whose name LanguageHelper gives for the stored language.
            languageCombo.SelectedItem = LanguageHelper.GetLanguageName(GameManager.Instance.Options.SelectedLanguage);

            languageCombo.Top  = ButtonGridPosition[2].Y;
            languageCombo.Left = Width / 2;
            languageCombo.Width = Width / 3;

            Controls.Add(languageCombo);
        }
        #endregion
        #region Events' handlers

        /// <summary>
        /// Setting DialogResult closes the modal dialog, and ChangeSettings then skips saving.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

        /// <summary>
        /// Writes all three values into the shared options before closing with OK. If no language
        /// is selected, SelectedItem is null and ToString throws; the error is shown and the dialog
        /// stays open.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                //Applying language settings
                GameManager.Instance.Options.SelectedLanguage = LanguageHelper.GetLanguage(languageCombo.SelectedItem.ToString());
                GameManager.Instance.Options.EnableSounds = enableSoundsCheckBox.Checked;
                GameManager.Instance.Options.SimpleMode = simpleModeCheckBox.Checked;

                Cursor.Current = Cursors.Default;

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                UIHelper.ShowError(ex);
            }
        }
        #endregion
        #region Paint methods
        /// <summary>
        /// Draws both image buttons into the shared buffer; the caller copies the buffer to the
        /// screen.
        /// </summary>
        private void PaintAllButton()
		{
			buttonOk.Paint(gxBuffer);
			buttonBack.Paint(gxBuffer);
		}

        /// <summary>
        /// Clears the buffer, draws the language label at row 2 and the title on row 0, repaints
        /// the buttons, then copies the whole bitmap to the screen at once.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            gxBuffer.Clear(BackColor);

            TextHelper.DrawText(ResourceManager.Instance.GetString("languageTitleOption"), gxBuffer, ButtonGridPosition[2].X, ButtonGridPosition[2].Y, wordFont);

            TextHelper.DrawText(ResourceManager.Instance.GetString("optionsTitle"), gxBuffer, ButtonGridPosition[0].Y, titleFont, Width);

            //Draw all buttons
            PaintAllButton(); 

            e.Graphics.DrawImage(offBitmap, 0, 0);
        }
        #endregion
    }
}
