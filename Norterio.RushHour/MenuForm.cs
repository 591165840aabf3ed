/*
 * Main menu screen. InitializeControls builds a six-item image menu and a bottom panel with a
 * single return button, and menu clicks are routed by item tag to the new-game, levels, options,
 * scores, help and about flows. The new-game, levels and options flows open a child control with
 * ShowDialog and a callback. Each callback acts only on an OK result and updates the GameManager
 * singleton. After a new game or a loaded level, the callback also has the parent MainForm refresh
 * its board. The return button sets DialogResult to Cancel, and a loaded level sets it to OK.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Norterio.Common.UI.Controls;
using Norterio.Common.UI.Forms;
using System.Drawing;
using Norterio.RushHour.Objects;

namespace Norterio.RushHour
{
	public class MenuForm : BaseControl
	{
		/// <summary>
		/// menu_MenuItemClicked switches on these strings, so each tag must be unique and must
		/// match the Tag given to its item.
		/// </summary>
		private const string ReturnButtonTag = "return";
		private const string NewGameMenuTag = "newgame";
		private const string OptionsMenuTag = "options";
		private const string ScoresMenuTag = "scores";
		private const string HelpMenuTag = "help";
		private const string AboutMenuTag = "about";
		private const string LevelsMenuTag = "levels";

		private System.ComponentModel.IContainer components = null;

		private ButtonedMenu menu;

		SquaredButtonsPanel squaredButtonsPanel;

		public MenuForm(HostForm host)
			: base(host)
		{
			InitializeComponent();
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
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "MenuForm";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reapplies the localized captions after the options dialog closes with OK. Indices 0 to 5
		/// must follow the insertion order in InitializeControls: levels, new game, options,
		/// scores, help, about.
		/// </summary>
		private void SetButtonsText()
		{
			menu.Items[0].Text = Common.Localization.ResourceManager.Instance.GetString("menuLevelsText");
			menu.Items[1].Text = Common.Localization.ResourceManager.Instance.GetString("menuNewGameText");
			menu.Items[2].Text = Common.Localization.ResourceManager.Instance.GetString("menuOptionsText");
			menu.Items[3].Text = Common.Localization.ResourceManager.Instance.GetString("menuScoresText");
			menu.Items[4].Text = Common.Localization.ResourceManager.Instance.GetString("menuHelpText");
			menu.Items[5].Text = Common.Localization.ResourceManager.Instance.GetString("menuAboutText");

			menu.ItemsSynchronized = false;
		}

		protected override void InitializeControls()
		{
            // The bottom panel takes a tenth of the height, for example 32 pixels at the 320-pixel
            // design height.
            int buttonsPanelHeight = Height / 10;

			// Uses the primary screen bounds, not the control size. It insets by offSet on the
			// left, right and top, and also leaves the panel height plus offSet between the menu
			// and the panel and below the panel. Example for a 240x320 screen and control with
			// offSet 12 and panel 32: width 240 - 24 = 216, height 320 - 36 - 32 = 252, giving
			// rectangle (12, 12, 216, 252).
			Rectangle rect = new Rectangle(
				offSet, offSet,
				Screen.PrimaryScreen.Bounds.Width - 2 * offSet,
				Screen.PrimaryScreen.Bounds.Height - 3 * offSet - buttonsPanelHeight);

			menu = new ButtonedMenu(this, rect);
			
			// The insertion order fixes the item indices that SetButtonsText writes to.
			menu.Items.Add(new ButtonedMenuItem()
			               	{
			               		Tag = LevelsMenuTag,
			               		Text = Common.Localization.ResourceManager.Instance.GetString("menuLevelsText"),
			               		ImageResourceId =
			               			"Norterio.RushHour.bmp.levels.png"
			               	});

			menu.Items.Add(new ButtonedMenuItem()
			               	{
			               		Tag = NewGameMenuTag,
			               		Text = Common.Localization.ResourceManager.Instance.GetString("menuNewGameText"),
			               		ImageResourceId =
			               			"Norterio.RushHour.bmp.start.png"
			               	});

			menu.Items.Add(new ButtonedMenuItem()
			               	{
			               		Tag = OptionsMenuTag,
			               		Text = Common.Localization.ResourceManager.Instance.GetString("menuOptionsText"),
			               		ImageResourceId =
			               			"Norterio.RushHour.bmp.settings.png"
			               	});

			menu.Items.Add(new ButtonedMenuItem()
			               	{
			               		Tag = ScoresMenuTag,
			               		Text = Common.Localization.ResourceManager.Instance.GetString("menuScoresText"),
			               		ImageResourceId =
			               			"Norterio.RushHour.bmp.scores.png"
			               	});

			menu.Items.Add(new ButtonedMenuItem()
			               	{
			               		Tag = HelpMenuTag,
			               		Text = Common.Localization.ResourceManager.Instance.GetString("menuHelpText"),
			               		ImageResourceId =
			               			"Norterio.RushHour.bmp.help.png"
			               	});

			menu.Items.Add(new ButtonedMenuItem()
			               	{
			               		Tag = AboutMenuTag,
			               		Text = Common.Localization.ResourceManager.Instance.GetString("menuAboutText"),
			               		ImageResourceId =
			               			"Norterio.RushHour.bmp.about.png"
			               	});

			// BeforeClick plays the click sound from BaseControl before MenuItemClicked routes the
			// item.
			menu.MenuItemBeforeClick += button_BeforeClick;
			menu.MenuItemClicked += menu_MenuItemClicked;

			// Docked to the bottom with the same height that the menu rectangle reserves, so the
			// two do not overlap.
			squaredButtonsPanel = new SquaredButtonsPanel()
			           	{
							Dock = DockStyle.Bottom,
							GradientFill = true,
			           		BackColor = Color.Black,
			           		GradientFillOffset = 10,
			           		Alpha = 200,
							Height = buttonsPanelHeight,
			           	};

			squaredButtonsPanel.Items.Add(new GradientButton()
			{
				Image =
					ResourceBitmapsFactory.GetBitmap(
						"Norterio.RushHour.bmp.return.png", this),
				Tag = ReturnButtonTag,
			});

			// The panel is added as a child control, while the menu is painted by hand in
			// DrawForeground.
			Controls.Add(squaredButtonsPanel);

			squaredButtonsPanel.ButtonClicked += buttonsPanel_ButtonClicked;

			base.InitializeControls();
		}

		private void buttonsPanel_ButtonClicked(ExtendedImageButton item, EventArgs e)
		{
			// Tag is compared as a string, so only the button tagged "return" acts.
			if (item.Tag.ToString() == ReturnButtonTag)
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		private void menu_MenuItemClicked(ButtonedMenuItem item, EventArgs e)
		{
			// Any tag not listed is ignored.
			switch (item.Tag)
			{
				case NewGameMenuTag:
					StartNewGame();
					break;
				case OptionsMenuTag:
					ShowSettingsDialog();
					break;
				case ScoresMenuTag:
					ShowScoresDialog();
					break;
				case HelpMenuTag:
					ShowHelpDialog();
					break;
				case AboutMenuTag:
					ShowAboutDialog();
					break;
				case LevelsMenuTag:
					SelectLevels();
					break;
			}
		}

		/// <summary>
		/// Asks for a player name first; the score of the game in progress is stored under that
		/// name in NewGameCallBack.
		/// </summary>
		private void StartNewGame()
		{
			try
			{
				InputMessageBoxForm msgBox = new InputMessageBoxForm(host);
				msgBox.Title = "Enter your name";
				msgBox.ShowDialog(NewGameCallBack);
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}

		private void NewGameCallBack(HostedControl sender, HostedControlClosedEventArgs args)
		{
			// Any result other than OK leaves the current game untouched.
			if (args.DialogResult == DialogResult.OK)
			{
				Score score = new Score();
				score.Name = (string) args.DialogResultData;
				score.SavedAt = DateTime.Now;
				// Read before ClearState below, so the score records the finished game's total and
				// not the reset one.
				score.TotalScore = GameManager.Instance.GameState.TotalScore;

				GameManager.Instance.Scores.Add(score);
                // Order: store the score, clear game and puzzle-card state, start the new game,
                // then refresh the board.
                GameManager.Instance.ClearState();
				GameManager.Instance.ClearPuzzleCardCollectionState();
				GameManager.Instance.NewGame();
				(ParentControl as MainForm).UpdateBoardWithPuzzle();
			}
		}

		private void ShowScoresDialog()
		{
			ScoresForm scoresForm = new ScoresForm(host);
			scoresForm.ShowDialog();
		}

		private void ShowSettingsDialog()
		{
			// Settings and level selection do nothing while a solution is being drawn.
			if (GameManager.Instance.IsDrawingSolution)
			{
				return;
			}

			ChangeSettings();
		}

		private void SelectLevels()
		{
			if (GameManager.Instance.IsDrawingSolution)
			{
				return;
			}

            // Opened without a difficulty, so it first lists difficulties and opens the
            // per-difficulty list itself.
            SelectLevel selectLevelControl = new SelectLevel(HostFactory.GetHostForm<BaseForm>(), null);
			selectLevelControl.ShowDialog(OnLoadLevel);
		}

		private void OnLoadLevel(HostedControl sender, HostedControlClosedEventArgs args)
		{
			if (args.DialogResult == DialogResult.OK)
			{
				// CurrentLevel holds the tag of the chosen puzzle item, which is its puzzle number
				// string.
				LoadLevel((sender as SelectLevel).CurrentLevel);
			}
		}

		private void LoadLevel(string levelNumber)
		{
			GameManager.Instance.LoadPuzzle(levelNumber);
			(ParentControl as MainForm).UpdateBoardWithPuzzle();

            // Set only after the puzzle is loaded and the board is updated.
            DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The menu is painted first, then the base foreground drawing runs.
		/// </summary>
		protected override void DrawForeground(Common.CustomControls.Controls.ImageBasedPaintEventArgs args)
		{
			menu.Draw(args.Graphics);
			base.DrawForeground(args);
		}

		private void ShowAboutDialog()
		{
			try
			{
				ExtendedMessageBox messageBox = new ExtendedMessageBox(MessageBoxMode.Info, host);
				messageBox.MessageTitle = Common.Localization.ResourceManager.Instance.GetString("aboutTitle");
				// The text key is AboutMenuTag ("about"), so renaming that tag also changes the
				// resource looked up.
				messageBox.MessageText = Common.Localization.ResourceManager.Instance.GetString(AboutMenuTag);
				messageBox.ShowDialog();
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}

		private void ChangeSettings()
		{
			try
			{
				OptionsMenu om = new OptionsMenu(host);
				om.ShowDialog(SaveSettingsCallBack);
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}

		/// <summary>
		/// On OK it saves the options to the settings file and then refreshes the menu captions.
		/// </summary>
		public void SaveSettingsCallBack(HostedControl childControl, HostedControlClosedEventArgs args)
		{
			if (args.DialogResult == DialogResult.OK)
			{
				saveSettings();

				SetButtonsText();
			}
		}

		private static void saveSettings()
		{
			try
			{
				// Any exception from Save is caught and ignored, so SetButtonsText still runs
				// afterwards.
				GameManager.Instance.Options.Save(UIHelper.SettingsFileName);
			}
			catch
			{
			}
		}

		private static void ShowHelpDialog()
		{
			try
			{
                // The method is static, so it has no access to the instance host and takes the
                // host form from HostFactory instead.
                ExtendedMessageBox messageBox = new ExtendedMessageBox(MessageBoxMode.Info, HostFactory.GetHostForm<BaseForm>());
				messageBox.MessageTitle = Common.Localization.ResourceManager.Instance.GetString("helpTitle");
				messageBox.MessageText = Common.Localization.ResourceManager.Instance.GetString("helpContent");
				messageBox.ShowDialog();
			}
			catch (Exception ex)
			{
				UIHelper.ShowError(ex);
			}
		}
	}
}
