/*
 * Game screen for the sliding-car puzzle, plus a splash screen that shows an embedded image.
 * MainForm sizes a score strip, a square board, an info line and three buttons from its own width
 * and height. Load reads the options, then restores a saved game or starts a new one, and passes
 * the current puzzle card from the GameManager singleton to the board. When the board raises
 * RedCarExited, the screen locks its controls and offers the next level; Exit asks whether to save
 * before closing. Each paint draws level, difficulty, moves and score into an off-screen bitmap
 * and copies it to the screen.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Norterio.RushHour.Objects;
using Norterio.RushHour.Controls;
using System.IO;
using System.Xml.Serialization;
using Norterio.Common.UI.Forms;
using Norterio.Common.UI.Controls;
using Norterio.Common.Localization;

namespace Norterio.RushHour
{
    /// <summary>
    /// boardControl and the buttons are created only in InitializeControls, and Load,
    /// EnableControls, ResetGame and the language handler all dereference them, so
    /// InitializeControls must have run first.
    /// </summary>
    public class MainForm : BaseControl
    {
        private BoardControl boardControl;
        private Rectangle gameRectangle;
        private RectangleF scoreRectangle;
        private Rectangle infoRectangle;
        private Font scoreFont, infoFont;
        private SimpleButton resetButton;
        private SimpleButton exitButton;
        private SimpleButton menuButton;
        private int scorePanelHeight, buttonsPanelHeight;
        private const int offset = 5;
        /// <summary>
        /// Vertical gap between the score strip and the top of the board.
        /// </summary>
        private const int offsetBoard = 15;
        /// <summary>
        /// Drawn in infoRectangle only when it is not empty.
        /// </summary>
        private string infoMessage = string.Empty;
        private Brush infoBrush;
        /// <summary>
        /// Square of MaxLen pixels, so it covers the whole screen in either orientation;
        /// paintScreen reuses it on every paint.
        /// </summary>
        private Bitmap offBitmap;
        private Graphics gxBuffer;
        private System.ComponentModel.IContainer components;

        public MainForm(HostForm host) : base(host)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every key is passed on to the base control unchanged.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            char c = e.KeyChar;

            base.OnKeyPress(e);
        }

        #region Paint methods

        protected override void InitializeControls()
        {
            BackColor = Color.Black;
            this.offBitmap = new Bitmap(MaxLen, MaxLen);

            // On a 240x320 screen this gives a 32-pixel button panel, a 20-pixel score strip,
            // buttons (240-20)/3 = 73 wide and 22 high.
            buttonsPanelHeight = Height / 10;
            scorePanelHeight = Height / 16;

            int btnWidth = (Width - 20) / 3;
            int btnHeight = buttonsPanelHeight - 10;

            // The 10-point font is used only when the score strip is at least 40 pixels, i.e. a
            // height of 640 or more.
            int fontSize = scorePanelHeight / 2 >= 20 ? 10 : 8;
            infoFont = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold);
            scoreFont = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Regular);

            // If the space left beside MinLen cannot hold the button panel, two strips and a
            // 10-pixel margin, MinLen shrinks to what remains; with MinLen 240 and height 320, 80
            // is less than 82, so MinLen becomes 320-32-40-10 = 238.
            if (Math.Abs(this.Height - MinLen) < buttonsPanelHeight + 2 * scorePanelHeight + 10)
            {
                MinLen = this.Height - buttonsPanelHeight - 2 * scorePanelHeight - 10;
            }

            // Integer division followed by multiplication rounds the side down to a whole multiple
            // of PuzzleCard.Dimension, after a 30-pixel margin is removed, so every cell has the
            // same integer size.
            int gameWidth = (MinLen - 30) / PuzzleCard.Dimension * PuzzleCard.Dimension; 
            // Centred horizontally and placed below the score strip plus offsetBoard.
            gameRectangle = new Rectangle((this.Width - gameWidth) / 2, offsetBoard + scorePanelHeight, gameWidth, gameWidth);
            scoreRectangle = new RectangleF(0, 0, this.Width, this.scorePanelHeight);
            // The info line sits directly above the button panel, with a 10-pixel gap.
            infoRectangle = new Rectangle(0, this.Height - buttonsPanelHeight - scorePanelHeight - 10, this.Width, scorePanelHeight);

            // The board is one pixel wider and taller than gameRectangle.
            boardControl = new BoardControl() { Location = gameRectangle.Location,
                Width = gameRectangle.Width + 1, Height = gameRectangle.Height + 1, TransparencyColor = Color.Black };
            boardControl.RedCarExited += new EventHandler(boardControl_RedCarExited);
            this.Controls.Add(boardControl);

            int buttonTop = Height - buttonsPanelHeight - offset;
            // Positions 0, 1 and 2 place the buttons left to right; see CreateButton for the x
            // calculation.
            resetButton = CreateButton(ResourceManager.Instance.GetString("resetButtonText"), btnWidth, btnHeight, buttonTop, 0);
            menuButton = CreateButton(ResourceManager.Instance.GetString("menuButtonText"), btnWidth, btnHeight, buttonTop, 1);
            exitButton = CreateButton(ResourceManager.Instance.GetString("exitButtonText"), btnWidth, btnHeight, buttonTop, 2);

            resetButton.Click += new EventHandler(resetButton_Click);
            menuButton.Click += new EventHandler(menuButton_Click);
            exitButton.Click += new EventHandler(exitButton_Click);

            infoBrush = new SolidBrush(Color.White);
            // Lets the button captions follow a language change made in the options.
            GameManager.LanguageChanged += new EventHandler(Options_LanguageChanged);

            base.InitializeControls();
        }

        /// <summary>
        /// Only the button captions are reset here; the score strip text is looked up again from
        /// the resource manager each time DrawInfo runs.
        /// </summary>
        void Options_LanguageChanged(object sender, EventArgs e)
        {
            resetButton.Text = ResourceManager.Instance.GetString("resetButtonText");
            menuButton.Text = ResourceManager.Instance.GetString("menuButtonText");
            exitButton.Text = ResourceManager.Instance.GetString("exitButtonText");
        }

        /// <summary>
        /// Every piece of game state this screen reads or changes goes through this shared
        /// instance.
        /// </summary>
        private GameManager GameManager
        {
            get
            {
                return GameManager.Instance;
            }
        }

        /// <summary>
        /// All three buttons do nothing while the GameManager is drawing a solution.
        /// </summary>
        private void menuButton_Click(object sender, EventArgs e)
        {
            if (GameManager.Instance.IsDrawingSolution)
            {
                return;
            }

            ShowMenu();
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (GameManager.Instance.IsDrawingSolution)
            {
                return;
            }

            this.ExitGame();
        }

        private void resetButton_Click(object sender, EventArgs e)
        {
            if (GameManager.Instance.IsDrawingSolution)
            {
                return;
            }

            this.ResetGame();
        }

        #endregion

        /// <summary>
        /// Options are loaded before anything else. If no saved game exists, or loading it throws,
        /// a fresh game is started instead of showing the saved one.
        /// </summary>
        public void Load()
        {
            this.loadSettings();
            UIHelper.PlayEngine();
            if (!this.LoadSavedGame())
            {
                this.NewGame();
            }
            else
            {
                this.UpdateBoardWithPuzzle();
            }
        }

        /// <summary>
        /// Moves and buttons stay disabled until the dialog closes. Both the message key and the
        /// button caption depend on whether every puzzle is solved.
        /// </summary>
        private void boardControl_RedCarExited(object sender, EventArgs e)
        {
            this.EnableControls(false);
            MessageDialog.Show(base.host, ResourceManager.Instance.GetString(GameManager.Instance.AreAllPuzzlesSolved ? "allPuzzlesSolved" : "puzzleSolved"),
                ResourceManager.Instance.GetString(GameManager.Instance.AreAllPuzzlesSolved ? "okButton" : "nextLevelButton" ), this.PuzzleSolvedCallback);
        }

        /// <summary>
        /// Controls are re-enabled whatever the result. Level numbers are numeric strings: on OK,
        /// level "3" out of 10 cards loads "4", while level "10" of 10 stays put. int.Parse throws
        /// if CurrentLevelNumber is not a number.
        /// </summary>
        private void PuzzleSolvedCallback(HostedControl sender, HostedControlClosedEventArgs args)
        {
            this.EnableControls(true);
            if (args.DialogResult == DialogResult.OK)
            {
                if (int.Parse(GameManager.CurrentLevelNumber) < GameManager.PuzzleCardCollection.Count)
                {
                    GameManager.LoadPuzzle(Convert.ToString(int.Parse(GameManager.CurrentLevelNumber) + 1));
                    this.UpdateBoardWithPuzzle();
                }
            }
        }

        private void EnableControls(bool enable)
        {
            this.boardControl.EnableVehicleMoving = enable;
            this.menuButton.Enabled = enable;
            this.exitButton.Enabled = enable;
            this.resetButton.Enabled = enable;
        }

        /// <summary>
        /// X is 10 + position * (btnWidth + 5); with btnWidth 73 the buttons start at 10, 88 and
        /// 166. Each button also plays a click before its Click handler.
        /// </summary>
        private SimpleButton CreateButton(string text, int btnWidth, int btnHeight, int btnTop, int buttonPosition)
        {
            SimpleButton button = UIHelper.CreateButton(text, this, btnWidth, btnHeight, btnTop, new Point(10 + buttonPosition * (btnWidth + 5), btnTop));
            button.BeforeClick += button_BeforeClick;
            return button;
        }

        /// <summary>
        /// An exception from the menu is shown to the user instead of propagating out of the click
        /// handler.
        /// </summary>
        private void ShowMenu()
        {
            try
            {
                MenuForm menuForm = new MenuForm(base.host);
                menuForm.ShowDialog();
            }
            catch (Exception e)
            {
                UIHelper.ShowError(e);
            }
        }

        private void NewGame()
        {
            GameManager.NewGame();
            UpdateBoardWithPuzzle();
        }

        /// <summary>
        /// The board is cleared before the new card is loaded so no vehicles are left from the
        /// previous puzzle. The form is invalidated for the score strip and the board for the
        /// vehicles.
        /// </summary>
        public void UpdateBoardWithPuzzle()
        {
            this.boardControl.Clear();
            this.boardControl.LoadPuzzle(GameManager.CurrentPuzzleCard);
            this.Invalidate();
            this.boardControl.Invalidate();
        }

        /// <summary>
        /// Only the board is reset; the current level in GameManager stays the same.
        /// </summary>
        private void ResetGame()
        {
            this.boardControl.ResetPuzzle();
            this.Invalidate();
            boardControl.Invalidate();
        }

        #region Drawing

        protected override void DrawForeground(Norterio.Common.CustomControls.Controls.ImageBasedPaintEventArgs args)
        {
            paintScreen(args.Graphics);
        }

        /// <summary>
        /// A new Graphics is taken over offBitmap on every paint and disposed once the bitmap has
        /// been copied to dc, so gxBuffer is valid only inside this method.
        /// </summary>
        protected void paintScreen(Graphics dc)
        {
            this.gxBuffer = Graphics.FromImage(this.offBitmap);
            gxBuffer.Clear(BackColor);
            DrawInfo(this.gxBuffer);
            dc.DrawImage(this.offBitmap, 0, 0);
            this.gxBuffer.Dispose();
        }

        private void DrawInfo(Graphics buffer)
        {
            StringFormat format = new StringFormat() { Alignment = StringAlignment.Center };
            // The resource format receives level number, difficulty text, move count and total
            // score as {0} to {3}.
            buffer.DrawString(string.Format(ResourceManager.Instance.GetString("infoString"), GameManager.CurrentLevelNumber,
                GetDifficultyString(), GameManager.CurrentMoves, GameManager.GameState.TotalScore), this.scoreFont, infoBrush, scoreRectangle, format);
            if (infoMessage.Length > 0)
            {
                buffer.DrawString(infoMessage, this.infoFont, infoBrush, infoRectangle, format);
            }
        }

        private string GetDifficultyString()
        {
            // The resource key is "level" followed by the formatted Difficulty, e.g. "level2" for
            // a difficulty of 2.
            return ResourceManager.Instance.GetString(string.Format("level{0}", GameManager.CurrentPuzzleCard.Difficulty));
        }

        #endregion

        #region Game saving

        /// <summary>
        /// With no settings file, sounds are switched on and the language comes from the current UI
        /// culture. Any exception is swallowed, and Options keep whatever values they already had.
        /// </summary>
        private void loadSettings()
        {
            try
            {
                if (File.Exists(UIHelper.SettingsFileName))
                {
                    GameManager.Options.Load(UIHelper.SettingsFileName);
                }
                else
                {
                    GameManager.Options.EnableSounds = true;
                    GameManager.Options.SelectedLanguage = LanguageHelper.GetSelectedLanguageFromCultureInfo(System.Globalization.CultureInfo.CurrentUICulture);
                }
            }
            catch
            {}
        }

        public const string gameFileName = "NorterioRushHourSavedGame.gm";

        public string GameFileName
        {
            get
            {
                // The save file sits in the same folder as the executing assembly, joined with a
                // forward slash.
                return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + gameFileName;            
            }
        }
        /// <summary>
        /// Returns true only when the file exists and LoadGame does not throw.
        /// </summary>
        private bool LoadSavedGame()
        {
            try
            {
                if (File.Exists(this.GameFileName))
                {
                    GameManager.LoadGame(this.GameFileName);
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// A failed save is silently ignored, and the form still closes afterwards.
        /// </summary>
        private void SaveGame()
        {
            try
            {
                GameManager.SaveGame(this.GameFileName);
            }
            catch
            { }
        }

        #endregion

        void button_BeforeClick(object sender, EventArgs e)
        {
            UIHelper.PlayClick();
        }

        private void ExitGame()
        {
            // Yes/No/Cancel question about saving; the answer is handled asynchronously in
            // OnExitGame.
            ExtendedMessageBox messageBox = new ExtendedMessageBox(MessageBoxMode.YesNoCancel, (HostForm)HostFactory.GetHostForm<BaseForm>());
            messageBox.MessageText = ResourceManager.Instance.GetString("saveGameQuestion");
            messageBox.ShowDialog(OnExitGame);
        }

        /// <summary>
        /// Cancel keeps the game open. Yes saves and then closes. No closes without saving.
        /// </summary>
        private void OnExitGame(HostedControl sender, HostedControlClosedEventArgs args)
        {
            if (args.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            if (args.DialogResult == DialogResult.Yes)
            {
                SaveGame();
            }

            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "MainForm";
            this.Text = "Norterio Rush Hour";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Full-screen splash showing the embedded splash image, centred and scaled down to fit the
    /// screen width.
    /// </summary>
    public class SplashScreen : DoubleBufferingForm
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both rectangles stay empty until SplashScreen_Load fills them, so a Draw before Load
        /// draws nothing.
        /// </summary>
        private Rectangle splashRegion = new Rectangle(0,0,0,0);
        private Rectangle splashSrc = new Rectangle(0,0,0,0);
        Bitmap bmpSplash;
        Graphics g;
        public SplashScreen()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // The resource name is the assembly name followed by ".bmp.Splash.jpg"; the
            // constructor throws if that resource is missing.
            bmpSplash=new Bitmap(myAssembly.GetManifestResourceStream(myAssembly.GetName().Name+".bmp.Splash.jpg"));
            InitializeComponent();
        }
		/// <summary>
		/// Has the EventHandler signature, so it can be attached directly to any event that should
		/// close the splash.
		/// </summary>
		public void KillMe(object o,EventArgs e)
		{
            this.Close();
		}
        /// <summary>
        /// A bitmap wider than the screen is scaled to screen width with its aspect ratio kept:
        /// 480x640 on a 240-wide screen becomes 240x320. A narrower bitmap keeps its size. Either
        /// way it is centred.
        /// </summary>
        private void SplashScreen_Load(object sender, EventArgs e)
        {
            int imgWidth=bmpSplash.Width>Screen.PrimaryScreen.Bounds.Width ?  Screen.PrimaryScreen.Bounds.Width : bmpSplash.Width;
            int imgHeight=bmpSplash.Width>Screen.PrimaryScreen.Bounds.Width ?  bmpSplash.Height*imgWidth/bmpSplash.Width: bmpSplash.Height;
            splashRegion.X=(Screen.PrimaryScreen.Bounds.Width-imgWidth)/2;
            splashRegion.Y=(Screen.PrimaryScreen.Bounds.Height-imgHeight)/2;
            splashRegion.Width=imgWidth;
            splashRegion.Height=imgHeight;
            splashSrc.X=0;
            splashSrc.Y=0;
            splashSrc.Width=bmpSplash.Width;
            splashSrc.Height=bmpSplash.Height;
        }

        protected override void Draw(Graphics graphics, Rectangle bounds)
        {
            if (graphics == null)
                return;

			// The lock keeps only one draw of the bitmap running at a time on this form.
			lock(this)
			{
                graphics.DrawImage(bmpSplash, splashRegion, splashSrc, GraphicsUnit.Pixel);
            }
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "SplashScreen";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.SplashScreen_Load);
            this.ResumeLayout(false);
        }
    }
}
