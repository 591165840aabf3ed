/*
 * Runs the main game screen: it lays out a grid of card buttons, a status strip and a row of seven
 * image buttons, all painted into one off-screen bitmap. Each paint copies that bitmap to the
 * form. Game state lives in the shared GameManager.Instance singleton. Whenever its open cards
 * change, whether from a new game, added cards or an accepted set, the form clears the current
 * selection, rebuilds the card buttons and repaints. Card clicks collect up to three cards in
 * selectedSet, and a third card triggers GameManager.TryMakeTurn. Settings are read from a file
 * next to the executable before layout, and written back after the options dialog returns OK.
 */
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using Norterio.SetGame.Objects;
using Norterio.SetGame.Controls;
using Norterio.Common.Localization;
using Norterio.Common.CustomControls;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace Norterio.SetGame
{
	/// <summary>
	/// Full-screen form that draws everything itself through the off-screen bitmap, with no
	/// background erase.
	/// </summary>
	public class SetGameForm : Form
	{
		#region Fields

        private IContainer components;

        /// <summary>
        /// Graphics over offBitmap, created anew at the start of each paint and disposed at its
        /// end.
        /// </summary>
        Graphics gxBuffer;

        /// <summary>
        /// Square bitmap whose side is the form's longer side, so it covers the form in portrait or
        /// landscape without resizing.
        /// </summary>
        private readonly Bitmap offBitmap;

		/// <summary>
		/// Area the card grid is divided into; CreateCards splits its width by columns and its
		/// height by rows.
		/// </summary>
		Rectangle gameRectangle;

		const int offset = 5;

		/// <summary>
		/// Strip just above the button row where infoMessage is drawn; ShowMessage repaints only
		/// this area.
		/// </summary>
		Rectangle infoRectangle;

		readonly int buttonsPanelHeight;

		readonly int scorePanelHeight;

		readonly Brush infoBrush;

		readonly Font scoreFont;

		readonly Font infoFont;

		readonly RectangleF scoreRectangle;

		/// <summary>
		/// Card buttons for the currently open cards, in GameManager.OpenedCards order; disposed
		/// and rebuilt by CreateCards.
		/// </summary>
		private readonly List<CardButton> cardButtons = new List<CardButton>();

		readonly ImageButton buttonAbout;
		readonly ImageButton buttonExit;
		readonly ImageButton buttonHint;
		readonly ImageButton buttonNewGame;
		readonly ImageButton buttonSettings;
		readonly ImageButton buttonAddCards;
        readonly ImageButton buttonHelp;

		/// <summary>
		/// Cards the player has currently selected, never more than three because
		/// BeforeCardSelected cancels a fourth; cleared whenever the grid is rebuilt.
		/// </summary>
		readonly Set selectedSet = new Set();

		/// <summary>
		/// Transient status text; an empty string means DrawInfo draws nothing in the info strip.
		/// </summary>
		string infoMessage = string.Empty;
		Color infoColor = Color.White;
        /// <summary>
        /// Set when the screen's two sides are too close in length to fit a square grid plus the
        /// panels; it shrinks the grid height and allows more columns in CreateCards.
        /// </summary>
        private bool isSquare;

		#endregion

		#region Resources names
		public const string settingsFileName = "NorterioSetGameSettings.ini";
		public const string gameFileName = "NorterioSavedGame.gm";
		#endregion

		#region Properties
		GameManager GameManager
		{
			get
			{
				return GameManager.Instance;
			}
		}

		/// <summary>
		/// Settings path is the directory of the assembly's file joined with "/" and the fixed
		/// file name.
		/// </summary>
		public string SettingsFileName
		{
			get
			{
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + settingsFileName;
			}
		}

		public string GameFileName
		{
			get
			{
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/" + gameFileName;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Settings are loaded first because later dialogs and sounds read GameManager.Options. All
		/// layout sizes derive from the form's size after InitializeComponent.
		/// </summary>
		public SetGameForm()
		{
            InitializeComponent();
            loadSettings();
            
            BackColor = Color.Black;
            // width is the longer side and height the shorter side of the form, whatever the
            // orientation.
            int width = Width > Height ? Width : Height;
            int height = Width > Height ? Height : Width;
            isSquare = false;
            offBitmap = new Bitmap(width, width);
			//Defining buttons size and game panel size

            int btnWidth = (Width / 7 - 10 < Height / 10) ? Width / 7 - 10 : Height / 10;

			buttonsPanelHeight = Height / 11;

			scorePanelHeight = Height / 16;

			// The score panel is Height/16; at Height 640 it is 40 and 40/2 >= 20 gives 12pt,
			// while at Height 320 it is 20 and gives 8pt.
			int fontSize = scorePanelHeight / 2 >= 20 ? 12 : 8;

			infoFont = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold);

			scoreFont = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Regular);
            //inconvenient display for 4 settable cards
            if (Math.Abs(Height - height) < buttonsPanelHeight + 2 * scorePanelHeight + 10)
            {
                // Reached when the longer dimension minus the shorter leaves too little room for
                // the panels. In landscape Height is the shorter side, so the difference is 0 and
                // this branch always runs. For 240x240 the grid height becomes 240-21-30-10 = 179.
                height = Height - buttonsPanelHeight - 2 * scorePanelHeight - 10;
                isSquare = true;
            }
			// At 240x320 portrait the branch above is skipped (80 is not below 29+40+10=79), so
			// the grid is a 230x230 square at (5, 25) under the score panel.
			gameRectangle = new Rectangle(offset, offset + scorePanelHeight, (isSquare?width:height) - 10, height - 10);

			scoreRectangle = new RectangleF(0, 0, Width, scorePanelHeight);

			// Placed one score-panel height above the buttons plus a 10 pixel gap.
			infoRectangle = new Rectangle(0, Height - buttonsPanelHeight - scorePanelHeight - 10, Width, scorePanelHeight);

			//Creating "New" button
			int top = Height - buttonsPanelHeight - offset;

            // Positions 0 to 6 lay the seven buttons left to right at 10 + position*(btnWidth+5);
            // with btnWidth 24 the last one starts at x=184.
            buttonNewGame = CreateButton(btnWidth, top, ".bmp.new.bmp", ".bmp.new_pressed.bmp", 0);
            buttonNewGame.BeforeClick += new EventHandler(button_BeforeClick);

            buttonHint = CreateButton(btnWidth, top, ".bmp.hint.bmp", ".bmp.hint_pressed.bmp", 1);
            buttonHint.BeforeClick += new EventHandler(button_BeforeClick);

            buttonAddCards = CreateButton(btnWidth, top, ".bmp.addcards.bmp", ".bmp.addcards_pressed.bmp", 2);
            buttonAddCards.BeforeClick += new EventHandler(button_BeforeClick);

            buttonSettings = CreateButton(btnWidth, top, ".bmp.SettingsAlt.bmp", ".bmp.SettingsAlt_pressed.bmp", 3);
            buttonSettings.BeforeClick += new EventHandler(button_BeforeClick);

            buttonAbout = CreateButton(btnWidth, top, ".bmp.about.bmp", ".bmp.about_pressed.bmp", 4);
            buttonAbout.BeforeClick += new EventHandler(button_BeforeClick);

            buttonHelp = CreateButton(btnWidth, top, ".bmp.help.bmp", ".bmp.help_pressed.bmp", 5);
            buttonHelp.BeforeClick += new EventHandler(button_BeforeClick);

            buttonExit = CreateButton(btnWidth, top, ".bmp.exit.bmp", ".bmp.exit_pressed.bmp", 6);
            buttonExit.BeforeClick += new EventHandler(button_BeforeClick);

            buttonHint.Click += new EventHandler(buttonHint_Click);

            buttonExit.Click += new EventHandler(buttonExit_Click);

            buttonNewGame.Click += new EventHandler(buttonNewGame_Click);

            buttonSettings.Click += new EventHandler(buttonSettings_Click);

            buttonAbout.Click += new EventHandler(buttonAbout_Click);

            buttonHelp.Click += new EventHandler(buttonHelp_Click);

            buttonAddCards.Click += new EventHandler(buttonAddCards_Click);

			infoBrush = new SolidBrush(Color.White);

			GameManager.CardsChanged += new EventHandler(GameManager_CardsChanged);

			// When no saved game is restored, a fresh game is dealt, which builds the card buttons
			// before the first paint.
			if (!loadSavedGame())
				NewGame();
		}

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            ShowHelpDialog();
        }

		/// <summary>
		/// Raised by the shared GameManager when the open cards change; any selection refers to the
		/// old cards, so it is dropped before rebuilding.
		/// </summary>
		void GameManager_CardsChanged(object sender, EventArgs e)
		{
			selectedSet.Clear();
			CreateCards();
			Invalidate();
		}

		void buttonAddCards_Click(object sender, EventArgs e)
		{
			AddCards();
		}

		/// <summary>
		/// Refuses once more than 20 cards are open; otherwise the selection is cleared and the
		/// grid rebuilt so the new cards get buttons.
		/// </summary>
		private void AddCards()
		{
			if (GameManager.OpenedCards.Count > 20)
			{
                ShowMessage(ResourceManager.Instance.GetString("noMoreCardsCanBeAdded"));
				return;
			}

			selectedSet.Clear();
			GameManager.AddCards();

			CreateCards();

			Invalidate();
		}

		/// <summary>
		/// Loads the normal and pressed images from embedded resources named "Norterio.SetGame"
		/// plus the key. The button is square at btnWidth and placed by its position index in the
		/// bottom row.
		/// </summary>
		ImageButton CreateButton(int btnWidth, int btnTop, string notPressedResourceKey, string pressedResourceKey, int buttonPosition)
		{
			ImageButton button = new ImageButton(this, new Point(offset * 2 + buttonPosition * (btnWidth + offset), btnTop));

			button.Image = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame" + notPressedResourceKey));
			button.ImageDown = new Bitmap(GetType().Assembly.GetManifestResourceStream("Norterio.SetGame" + pressedResourceKey));

			button.Width = btnWidth;
			button.Height = btnWidth;

			return button;
		}

		#endregion

		#region Event handlers
		/// <summary>
		/// Shared by all seven buttons before their own Click runs, so any hint highlight and
		/// status text vanish and the click sound plays first.
		/// </summary>
		void button_BeforeClick(object sender, EventArgs e)
		{
			clearHighLighted();

			ShowMessage(string.Empty);

			UIHelper.PlayClick();
		}

		void buttonAbout_Click(object sender, EventArgs e)
		{
            ShowAboutDialog();
		}

		void buttonSettings_Click(object sender, EventArgs e)
		{
			ChangeSettings();
		}

		void buttonNewGame_Click(object sender, EventArgs e)
		{
			NewGame();
			Invalidate();
		}

		void buttonHint_Click(object sender, EventArgs e)
		{
			ShowHint();
		}

		/// <summary>
		/// Highlights every card button whose card belongs to the set returned by GameManager; when
		/// none exists, only the message is shown and the highlights stay cleared.
		/// </summary>
		private void ShowHint()
		{
			Set set = GameManager.GetAvailableSet();

			if (set == null)
			{
				ShowMessage(ResourceManager.Instance.GetString("noSets"));
				return;
			}

			foreach (CardButton button in cardButtons)
			{
				button.Highlighted = set.Contains(button.Card);
			}

			Invalidate();
		}

		void clearHighLighted()
		{
			foreach (CardButton button in cardButtons)
			{
				button.Highlighted = false;
			}
			Invalidate();
		}

		void buttonExit_Click(object sender, EventArgs e)
		{
			ExitGame();
		}
		#endregion

		#region Exit game
		/// <summary>
		/// The game is saved and the form closed only when the user answers Yes; any other answer
		/// leaves the game running.
		/// </summary>
		private void ExitGame()
		{
			using (ExtendedMessageBox mb = new ExtendedMessageBox(MessageBoxMode.Question))
			{
                mb.MessageText = ResourceManager.Instance.GetString("exitGameQuestion");

				if (mb.ShowDialog() == DialogResult.Yes)
				{
					saveGame();
					Close();
				}
			}
		}
		#endregion

		#region Show dialogs
		private static void ShowHelpDialog()
		{
			try
			{
				using (ExtendedMessageBox mb = new ExtendedMessageBox(MessageBoxMode.Info))
				{
                    mb.MessageTitle = ResourceManager.Instance.GetString("helpTitle");

                    mb.MessageText = ResourceManager.Instance.GetString("helpContent");

					mb.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}

		private static void ShowAboutDialog()
		{
			try
			{
				using (ExtendedMessageBox mb = new ExtendedMessageBox(MessageBoxMode.Info))
				{
                    mb.MessageTitle = ResourceManager.Instance.GetString("aboutTitle");

                    mb.MessageText = ResourceManager.Instance.GetString("about");

					mb.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}
		#endregion

		#region Change settings
		/// <summary>
		/// Options apply their changes to GameManager.Options only when OK is pressed, so saving
		/// happens only then; a Back/Cancel leaves the file untouched.
		/// </summary>
		private void ChangeSettings()
		{
			try
			{
				using (OptionsMenu settings = new OptionsMenu())
				{
					if (settings.ShowDialog() == DialogResult.OK)
					{
						saveSettings();
					}
				}
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}
		#endregion

		#region Game logic
		/// <summary>
		/// The manager deals first so that CreateCards sees the new open cards. The caller must
		/// invalidate to repaint.
		/// </summary>
		private void NewGame()
		{
			GameManager.NewGame();
			CreateCards();
			selectedSet.Clear();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			paintScreen(e.Graphics);
		}

        /// <summary>
        /// Draw order matters: cards, then the score and info text, then the buttons on top, before
        /// the whole bitmap is copied to the screen in one call.
        /// </summary>
        protected void paintScreen(Graphics dc)
        {
            gxBuffer = Graphics.FromImage(offBitmap);
            gxBuffer.Clear(BackColor);

            DrawCards(gxBuffer);

            DrawInfo(gxBuffer);

            DrawButtons(gxBuffer);

            dc.DrawImage(offBitmap, 0, 0);

            // Clean up.
            gxBuffer.Dispose();
        }

		private void DrawButtons(Graphics buffer)
		{
			buttonAbout.Paint(buffer);
			buttonExit.Paint(buffer);
			buttonHint.Paint(buffer);
			buttonNewGame.Paint(buffer);
			buttonSettings.Paint(buffer);
			buttonAddCards.Paint(buffer);
            buttonHelp.Paint(buffer);
		}

		private void DrawCards(Graphics buffer)
		{
			foreach (CardButton button in cardButtons)
			{
				button.Paint(buffer);
			}
		}

		/// <summary>
		/// The score line passes the total of remaining and opened cards and the count of found
		/// sets into the localized "infoString" format.
		/// </summary>
		private void DrawInfo(Graphics buffer)
		{
			StringFormat centerFormat = new StringFormat { Alignment = StringAlignment.Center };

            buffer.DrawString(
                string.Format(
                    ResourceManager.Instance.GetString("infoString"), 
                    GameManager.CurrentCards.Count + GameManager.OpenedCards.Count, 
                    GameManager.OpenSets.Count), 
                scoreFont,
                infoBrush,
                scoreRectangle,
			 
				centerFormat);

			if (infoMessage.Length > 0)
			{
				buffer.DrawString(infoMessage, infoFont, Norterio.Common.Drawing.Caches.Brushes.GetBrush(infoColor), infoRectangle, centerFormat);
			}
		}

		/// <summary>
		/// Old buttons are disposed before the list is cleared so their bitmaps are released before
		/// new ones are loaded.
		/// </summary>
		private void CreateCards()
		{
			foreach (CardButton cardButton in cardButtons)
			{
				cardButton.Dispose();
			}
			cardButtons.Clear();

			GC.Collect();

			// With no open cards the grid stays empty, which also avoids a division by zero in the
			// row count below.
			if (GameManager.OpenedCards.Count == 0)
				return;

			bool isPortrait = Width <= Height;
            int cardsInLine;
            if (isPortrait)
            {
                // Portrait uses 3 columns below 15 cards (4 when isSquare). From 15 cards on it
                // uses 4, or 5 when isSquare and at least 18 cards. Landscape uses 4, then 5, or 6
                // when isSquare and at least 21.
                cardsInLine = GameManager.OpenedCards.Count >= 15 ? (isSquare && GameManager.OpenedCards.Count >= 18 ? 5 : 4) : isSquare ? 4 : 3;
            }
            else
            {
                cardsInLine = GameManager.OpenedCards.Count >= 15 ? (isSquare && GameManager.OpenedCards.Count >= 21? 6 : 5) : 4;
            }

			// Rows are the card count divided by columns, rounded up; 12 cards in 3 columns give 4
			// rows, so each cell of a 230x230 grid is 76x57.
			int cardsInColumn = GameManager.OpenedCards.Count / cardsInLine + (GameManager.OpenedCards.Count % cardsInLine == 0 ? 0 : 1);

			int width = gameRectangle.Width / cardsInLine;
			int height = gameRectangle.Height / cardsInColumn;

			int row = 0;
			int col = 0;

			foreach (Card card in GameManager.OpenedCards)
			{
				// Each card's image is an embedded PNG named by its Key.
				Bitmap cardBitmap = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format("Norterio.SetGame.images.{0}.png", card.Key)));
				Rectangle buttonRectangle = new Rectangle(gameRectangle.Left + width * col, gameRectangle.Top + height * row, width, height);

				CardButton cardButton = new CardButton(this, buttonRectangle) { CardBitmap = cardBitmap, Card = card };
				cardButton.CardSelected += new EventHandler(cardButton_CardSelected);
                cardButton.BeforeCardSelected += new BeforeCardSelectedEventHandler(cardButton_BeforeCardSelected);
                cardButtons.Add(cardButton);

				// Cells fill left to right and wrap to the next row after the last column.
				if (col < cardsInLine - 1)
				{
					col++;
				}
				else
				{
					row++;
					col = 0;
				}
			}
		}

		/// <summary>
		/// Runs before a card's selection changes. Selecting a fourth card while three are already
		/// chosen is cancelled, but deselecting is still allowed.
		/// </summary>
		private void cardButton_BeforeCardSelected(object sender, BeforeCardSelectedEventArgs e)
		{
			clearHighLighted();
			ShowMessage(string.Empty);
			UIHelper.PlayClick();
            if (selectedSet.Count == 3 && e.NewSelected)
            {
                ShowMessage("Set should contain only 3 cards", Color.Red);
                e.CancelSelect = true; 
            }	
		}

		/// <summary>
		/// Keeps selectedSet in step with each button's Selected state, then checks whether a full
		/// set has been chosen.
		/// </summary>
		private void cardButton_CardSelected(object sender, EventArgs e)
		{
			CardButton button = (CardButton)sender;

			if (button.Selected)
			{
				selectedSet.Add(button.Card);
			}
			else
			{
				selectedSet.Remove(button.Card);
			}

			checkSet();
		}

		/// <summary>
		/// Acts only at exactly three cards. On a wrong set the three stay selected, so the player
		/// must deselect one before picking another. A copy is taken, as the selection is cleared.
		/// </summary>
		private void checkSet()
		{
			if (selectedSet.Count == 3)
			{
				if (GameManager.TryMakeTurn(new Set(selectedSet[0], selectedSet[1], selectedSet[2])) == TurnResult.Success)
				{
                    ShowMessage(ResourceManager.Instance.GetString("right"));
					GetNewCards();
				}
				else
				{
                    ShowMessage(ResourceManager.Instance.GetString("wrong"));
				}
			}
		}

		private void GetNewCards()
		{
			selectedSet.Clear();
			CreateCards();
			Invalidate();
		}
		#endregion

		#region Overriden members
		/// <summary>
		/// Left empty so the form is not erased before OnPaint; paintScreen clears the buffer
		/// itself and covers the whole form.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		#endregion

		#region Auxiliary members
		/// <summary>
		/// Only the info strip is invalidated, so a message change does not redraw the cards.
		/// </summary>
		private void ShowMessage(string text, Color color)
		{
			infoMessage = text;
			infoColor = color;
			Invalidate(infoRectangle);
		}

		private void ShowMessage(string text)
		{
			ShowMessage(text, Color.White);
		}

		#endregion

		#region Save/Load

		/// <summary>
		/// Without a settings file, defaults are set and the language comes from the current UI
		/// culture; any exception is swallowed and leaves the options as they were.
		/// </summary>
		private void loadSettings()
		{
			try
			{
				if (File.Exists(SettingsFileName))
				{
					GameManager.Options.Load(SettingsFileName);
				}
				else
				{
                    GameManager.Options.BackGround = "wallpaper4.jpg";
                    GameManager.Options.EnableSounds = true;
                    GameManager.Options.SelectedLanguage = LanguageHelper.GetSelectedLanguageFromCultureInfo(CultureInfo.CurrentUICulture);
				}
			}
			catch
			{
			}
		}

        /// <summary>
        /// Any failure while writing the file is swallowed, so the in-memory options still apply
        /// for this run.
        /// </summary>
        private void saveSettings()
		{
			try
			{
				GameManager.Options.Save(SettingsFileName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Restores the game saved at GameFileName and builds its card buttons; false when there is
		/// no file or it cannot be read.
		/// </summary>
		private bool loadSavedGame()
		{
			try
			{
				if (File.Exists(GameFileName))
				{
					GameManager.LoadGame(GameFileName);
					CreateCards();
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		private void saveGame()
		{
			try
			{
				GameManager.SaveGame(GameFileName);
			}
			catch
			{
			}
		}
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
            // SetGameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "SetGameForm";
            this.Text = "Norterio Set Game";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

        #endregion
	}
}
