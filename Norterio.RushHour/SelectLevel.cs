/*
 * Level picker with two modes, chosen by the nullable difficulty. Without a difficulty it lists
 * the difficulties with solved/total counts, and clicking one opens a second SelectLevel for that
 * difficulty. With a difficulty it lists that difficulty's puzzle numbers in numeric order and
 * marks the solved ones. A chosen puzzle number goes into CurrentLevel with DialogResult OK. The
 * outer instance copies it from the child in SelectLevelCallBack, so the caller reads only the
 * outer instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Norterio.RushHour.Objects;
using Norterio.Common.UI.Forms;
using Norterio.Common.UI.Controls;

namespace Norterio.RushHour
{
	public class SelectLevel : BaseControl
	{
		private const string ReturnButtonTag = "return";

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Null selects difficulty-list mode. It is set once in the constructor and read by
		/// InitializeControls and menu_MenuItemClicked.
		/// </summary>
		private Difficulty? difficulty;
		private ButtonedMenu menu;
		/// <summary>
		/// Puzzle number string of the chosen level; null until one is picked.
		/// </summary>
		private string currentLevel;

		SquaredButtonsPanel squaredButtonsPanel;

		public SelectLevel(HostForm host, Difficulty? difficulty)
			: base(host)
		{
			this.difficulty = difficulty;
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
			this.Name = "SelectLevel";
			this.Text = "Select Level";
			this.ResumeLayout(false);
		}

		public string CurrentLevel
		{
			get
			{
				return currentLevel;
			}
			set
			{
				currentLevel = value;
			}
		}

		protected override void InitializeControls()
		{
			int buttonsPanelHeight = Height / 10;

			int itemsWidth;
			int itemsHeight;

			itemsWidth = Screen.PrimaryScreen.Bounds.Width - 2 * offSet;
			itemsHeight = Screen.PrimaryScreen.Bounds.Height - 2 * offSet;

			if (!difficulty.HasValue)
			{
				menu = new ButtonedMenu(this, new Rectangle(offSet, offSet, itemsWidth, itemsHeight - buttonsPanelHeight), 1);

				for (int i = 0; i <= 3; i++)
				{
					ButtonedMenuItem menuItem = new ButtonedMenuItem();

					// The item tag is this same numeric string, which menu_MenuItemClicked parses
					// back into a Difficulty.
					Difficulty d = (Difficulty)Enum.Parse(typeof(Difficulty), i.ToString(), true);
					SolvedState solvedState = GameManager.Instance.GetSolvedState(d);

					// The resource key is "level" followed by the Difficulty's string form. The
					// counts are appended, so 3 solved out of 40 gives "(3/40)".
					menuItem.Text = string.Format("{0} ({1}/{2})", Common.Localization.ResourceManager.Instance.GetString(string.Format("level{0}", d)), solvedState.Solved, solvedState.Total);
					menuItem.Tag = i.ToString();

					menu.Items.Add(menuItem);
				}
			}
			else
			{
				List<string> puzzles = GameManager.Instance.GetPuzzleCardNumbersForDifficulty(difficulty.Value);

				// Compares numerically, because an ordinal string sort would put "10" before "2".
				// int.Parse throws if a card number is not an integer.
				puzzles.Sort((s1, s2) => int.Parse(s1).CompareTo(int.Parse(s2)));

				menu = new ButtonedMenu(this, new Rectangle(offSet, offSet, itemsWidth, itemsHeight - buttonsPanelHeight), 3);

				foreach (string p in puzzles)
				{
					ButtonedMenuItem menuItem = new ButtonedMenuItem() { Text = p, Tag = p };
					if (GameManager.Instance.GetIsLevelSolved(p))
					{
						menuItem.ImageResourceId = "Norterio.RushHour.bmp.done.png";
					}
					menu.Items.Add(menuItem);

				}
			}

			menu.MenuItemBeforeClick += button_BeforeClick;
			menu.MenuItemClicked += menu_MenuItemClicked;

			squaredButtonsPanel = new SquaredButtonsPanel()
			{
				Dock = DockStyle.Bottom,
				BackColor = Color.Black,
				GradientFillOffset = 10,
				Alpha = 200,
				Height = buttonsPanelHeight,
				GradientFill = true,
			};

			squaredButtonsPanel.Items.Add(new GradientButton()
			{
				Image =
					ResourceBitmapsFactory.GetBitmap(
						"Norterio.RushHour.bmp.return.png", this),
				Tag = ReturnButtonTag,
			});

			Controls.Add(squaredButtonsPanel);

			squaredButtonsPanel.ButtonClicked += buttonsPanel_ButtonClicked;

			base.InitializeControls();
		}

		private void buttonsPanel_ButtonClicked(ExtendedImageButton item, EventArgs e)
		{
			if (item.Tag.ToString() == ReturnButtonTag)
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		private void menu_MenuItemClicked(ButtonedMenuItem item, EventArgs e)
		{
			if (!difficulty.HasValue)
			{
				// The tag parses back to the difficulty, and the child's result comes back through
				// SelectLevelCallBack.
				SelectLevel selectLevelControl = new SelectLevel(HostFactory.GetHostForm<BaseForm>(), (Difficulty)Enum.Parse(typeof(Difficulty), item.Tag, true));
				selectLevelControl.ShowDialog(SelectLevelCallBack);
			}
			else
			{
				CurrentLevel = item.Tag;
				DialogResult = DialogResult.OK;
			}
		}

		public void SelectLevelCallBack(HostedControl childControl, HostedControlClosedEventArgs args)
		{
			if (args.DialogResult == DialogResult.OK)
			{
				// Copies the child's choice so the caller, which holds only this instance, finds
				// it in CurrentLevel.
				CurrentLevel = (childControl as SelectLevel).CurrentLevel;
				DialogResult = DialogResult.OK;
			}
		}

		protected override void DrawForeground(Common.CustomControls.Controls.ImageBasedPaintEventArgs args)
		{
			// Clears to BackColor itself, since this override does not call base.DrawForeground.
			args.Graphics.Clear(BackColor);
			menu.Draw(args.Graphics);
		}
	}
}
