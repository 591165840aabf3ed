/*
 * Drives the whole Rush Hour game through its host form: dragging vehicles on the board, solving
 * puzzles, and going through the menu, levels, new game, scores, options, help, about and exit
 * screens. All tests share GameManager.Instance and the host that HostFactory returns. Start
 * therefore deletes the settings and saved-game files and clears the game state and scores first.
 * Each test ends with Close, which answers the exit prompt, expects an empty view stack and
 * disposes the host, so the next test starts with a new one. The view on top of the host's
 * hostedControls stack is the screen being shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Norterio.Common.Localization;
using Norterio.Common.UI.Controls;
using Norterio.Common.UI.Forms;
using Norterio.RushHour;
using Norterio.RushHour.Objects;
using Xunit;

namespace Norterio.Tests
{
    public class RushHourTests
    {
        static GameManager Game { get { return GameManager.Instance; } }

        /// <summary>
        /// Sets the calling assembly before anything is shown, because the forms' texts come from
        /// ResourceManager lookups. The saved game is deleted from the folder that holds the game's
        /// assembly.
        /// </summary>
        static MainForm Start()
        {
            ResourceManager.Instance.CallingAssembly = typeof(MainForm).Assembly;
            File.Delete(UIHelper.SettingsFileName);
            File.Delete(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), MainForm.gameFileName));
            Game.ClearState();
            Game.Scores.Clear();
            BaseForm host = HostFactory.GetHostForm<BaseForm>();
            // HostFactory must return the same host when asked twice, and the main form must be on
            // top right after Show.
            Assert.Same(host, HostFactory.GetHostForm<BaseForm>());
            host.Show();
            Application.DoEvents();
            return (MainForm)Top(host);
        }

        /// <summary>
        /// Peek throws on an empty stack, so this is only used while a view is open.
        /// </summary>
        static HostedControl Top(HostForm host)
        {
            return ((Stack<HostedControl>)Ui.Get(host, "hostedControls")).Peek();
        }

        static HostForm Host(Control view) { return (HostForm)Ui.Get(view, "host"); }

        /// <summary>
        /// Pumping messages after the click lets the views and redraws it starts finish before the
        /// caller looks at the top view.
        /// </summary>
        static void Click(Control button)
        {
            Ui.Call(button, "OnClick", EventArgs.Empty);
            Application.DoEvents();
        }

        static Control Board(MainForm main) { return (Control)Ui.Get(main, "boardControl"); }

        /// <summary>
        /// Drags the vehicle by its first cell the given number of cells along its axis.
        /// </summary>
        static void Drive(MainForm main, string id, int dx, int dy)
        {
            Control board = Board(main);
            var rect = (Rectangle)Ui.Get(board, "BoardRectangle");
            // The cell size is a sixth of the board rectangle's width, for a six-cell board. The
            // start point is the centre of the vehicle's first cell, and the end point is whole
            // cells away: a width of 300 gives 50-pixel cells, so cell (1,2) starts at left+75 and
            // top+125, and dx 3 ends 150 pixels to the right.
            int step = rect.Width / 6;
            Point cell = Game.CurrentPuzzleCard.Vehicles[id].CurrentLocation;
            int x = rect.Left + cell.X * step + step / 2, y = rect.Top + cell.Y * step + step / 2;
            Ui.Drag(board, x, y, x + dx * step, y + dy * step);
        }

        static void Solve(MainForm main)
        {
            foreach (PuzzleSolutionStep step in Game.CurrentPuzzleCard.PuzzleSolution.Steps.Values)
            {
                // The step's direction becomes a signed cell count: Left and Up are negative, and
                // any direction other than Left, Right or Up is driven down.
                int cells = step.DriveCells;
                switch (step.DriveDirection)
                {
                    case DriveDirection.Left: Drive(main, step.VehicleId, -cells, 0); break;
                    case DriveDirection.Right: Drive(main, step.VehicleId, cells, 0); break;
                    case DriveDirection.Up: Drive(main, step.VehicleId, 0, -cells); break;
                    default: Drive(main, step.VehicleId, 0, cells); break;
                }
            }
        }

        static void Close(MainForm main, DialogResult answer)
        {
            // Opens the exit prompt. The chosen button's left edge at mid-height must be bright,
            // which shows its frame is painted. Cancel leaves the game running; Yes or No must
            // empty the view stack, after which the host is disposed here.
            Click((Control)Ui.Get(main, "exitButton"));
            HostForm host = Host(main);
            var box = (ExtendedMessageBox)Top(host);
            var button = (Control)Ui.Get(box, answer == DialogResult.Yes ? "buttonYes" : answer == DialogResult.No ? "buttonNo" : "buttonCancel");
            using (var painted = new Bitmap(button.Width, button.Height))
            {
                button.DrawToBitmap(painted, new Rectangle(Point.Empty, button.Size));
                Assert.True(painted.GetPixel(0, button.Height / 2).GetBrightness() > 0.5f, "the button's white frame is drawn");
            }
            Click(button);
            if (answer == DialogResult.Cancel)
                return;
            Assert.Empty((Stack<HostedControl>)Ui.Get(host, "hostedControls"));
            host.Dispose();
        }

        static MenuForm OpenMenu(MainForm main)
        {
            // The menu is refreshed once it is the top view, before its buttons are used.
            Click((Control)Ui.Get(main, "menuButton"));
            var menu = (MenuForm)Top(Host(main));
            menu.Refresh();
            return menu;
        }

        /// <summary>
        /// Clicks the return button of a menu's squared buttons panel.
        /// </summary>
        static void Return(MenuForm menu)
        {
            Click(menu.Controls.OfType<SquaredButtonsPanel>().Single().Items[0]);
        }

        static void ClickItem(Control view, string tag)
        {
            // Menu buttons are matched by type name and by the Tag of their item, so the tag
            // strings used in the tests must equal the menu items' tags; First throws when no
            // button carries the tag.
            Control button = view.Controls.Cast<Control>().First(c => c.GetType().Name == "ButtonedMenuButton"
                && ((ButtonedMenuItem)Ui.Get(c, "ButtonedMenuItem")).Tag == tag);
            Click(button);
        }

        [Fact]
        public void StartShowsPuzzleOneWithItsButtonsAndDragsMoveAlongTheAxis()
        {
            MainForm main = Start();
            Assert.Equal("1", Game.CurrentLevelNumber);
            Assert.Equal(Game.CurrentPuzzleCard.Vehicles.Count, ((System.Collections.IDictionary)Ui.Get(Board(main), "Vehicles")).Count);
            Assert.Equal(ResourceManager.Instance.GetString("resetButtonText"), ((Control)Ui.Get(main, "resetButton")).Text);

            PuzzleSolutionStep first = Game.CurrentPuzzleCard.PuzzleSolution.Steps[0];
            Vehicle vehicle = Game.CurrentPuzzleCard.Vehicles[first.VehicleId];
            Point start = vehicle.CurrentLocation;
            bool vertical = vehicle.VehicleOrientation == VehicleOrientation.Vertical;
            // A one-cell drag across the vehicle's axis must leave it in place and count no move.
            Drive(main, vehicle.Id, vertical ? 1 : 0, vertical ? 0 : 1);
            Assert.Equal(start, vehicle.CurrentLocation);
            Assert.Equal(0, Game.CurrentMoves);
            // A nine-cell drag toward the origin along the axis is more than the board and must
            // stop on it.
            Drive(main, vehicle.Id, vertical ? 0 : -9, vertical ? -9 : 0);
            Assert.True(vehicle.CurrentLocation.X >= 0 && vehicle.CurrentLocation.Y >= 0);
            // Reset after the overshoot, then drive exactly the first solution step, which must
            // land on its destination and count as moves.
            Click((Control)Ui.Get(main, "resetButton"));
            Point to = first.CalculateDestination(start);
            Drive(main, vehicle.Id, to.X - start.X, to.Y - start.Y);
            Assert.Equal(to, vehicle.CurrentLocation);
            Assert.True(Game.CurrentMoves > 0);

            Click((Control)Ui.Get(main, "resetButton"));
            Assert.Equal(start, vehicle.CurrentLocation);
            Close(main, DialogResult.No);
        }

        [Fact]
        public void SolvingOffersTheNextLevelAndTheLastSaysAllAreSolved()
        {
            MainForm main = Start();
            // Solving puzzle 1 shows the puzzleSolved dialog, and its OK loads puzzle 2 and
            // returns to the main view.
            Solve(main);
            var dialog = (MessageDialog)Top(Host(main));
            Assert.Equal(ResourceManager.Instance.GetString("puzzleSolved"), dialog.Message);
            Click((Control)Ui.Get(dialog, "button1"));
            Assert.Equal("2", Game.CurrentLevelNumber);
            Assert.Same(main, Top(Host(main)));

            // Marks every puzzle except the last one as completed, so solving the last leaves all
            // puzzles solved. The allPuzzlesSolved message then shows instead, and its OK keeps
            // the level where it was.
            foreach (PuzzleState state in Game.GameState.Puzzles)
                state.IsCompleted = state.PuzzleId != Game.PuzzleCardCollection.Count.ToString();
            Game.LoadPuzzle(Game.PuzzleCardCollection.Count.ToString());
            // After LoadPuzzle the main view is updated from the new card before the solution is
            // driven on the board.
            main.UpdateBoardWithPuzzle();
            Solve(main);
            dialog = (MessageDialog)Top(Host(main));
            Assert.Equal(ResourceManager.Instance.GetString("allPuzzlesSolved"), dialog.Message);
            Click((Control)Ui.Get(dialog, "button1"));
            Assert.Equal(Game.PuzzleCardCollection.Count.ToString(), Game.CurrentLevelNumber);
            Close(main, DialogResult.No);
        }

        [Fact]
        public void FiveTapsOnTheRedCarReplayTheSolution()
        {
            MainForm main = Start();
            // Five zero-length drags on the red car start the solution replay. The loop waits up
            // to 20 seconds (400 rounds of 50 ms) for IsDrawingSolution to clear, after which the
            // red car must sit one column left of the exit point.
            for (int i = 0; i < 5; i++)
                Drive(main, "X", 0, 0);
            Thread.Sleep(200);
            for (int i = 0; i < 400 && Game.IsDrawingSolution; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.False(Game.IsDrawingSolution);
            Assert.Equal(Game.CurrentPuzzleCard.ExitPoint.X - 1, Game.CurrentPuzzleCard.Vehicles["X"].CurrentLocation.X);
            Close(main, DialogResult.No);
        }

        [Fact]
        public void LevelsListTheDifficultiesAndLoadAPickedPuzzle()
        {
            MainForm main = Start();
            MenuForm menu = OpenMenu(main);
            // The levels screen opens above the menu, and each difficulty shows solved/total, here
            // 0 of 2 for Intermediate right after Start. Tag 1 must lead to the Intermediate
            // numbers, and picking one loads that puzzle and returns to the main view.
            ClickItem(menu, "levels");
            var difficulties = (SelectLevel)Top(Host(main));
            difficulties.Refresh();
            Assert.Same(menu, difficulties.ParentControl);
            Assert.Contains(difficulties.Controls.Cast<Control>(), c => c.Text == ResourceManager.Instance.GetString("levelIntermediate") + " (0/2)");
            ClickItem(difficulties, "1");
            var numbers = (SelectLevel)Top(Host(main));
            numbers.Refresh();
            string second = Game.GetPuzzleCardNumbersForDifficulty(Difficulty.Intermediate)[1];
            ClickItem(numbers, second);
            Assert.Equal(second, Game.CurrentLevelNumber);
            Assert.Same(main, Top(Host(main)));

            // The menu's return button must go straight back to the main view.
            Return(OpenMenu(main));
            Assert.Same(main, Top(Host(main)));
            Close(main, DialogResult.No);
        }

        [Fact]
        public void NewGameRecordsAScoreAndStartsAgainAndScoresListIt()
        {
            MainForm main = Start();
            Solve(main);
            // OK on the puzzleSolved dialog leaves puzzle 1's score in TotalScore.
            Click((Control)Ui.Get(Top(Host(main)), "button1"));
            int total = Game.GameState.TotalScore;
            Assert.True(total > 0);

            MenuForm menu = OpenMenu(main);
            ClickItem(menu, "newgame");
            // Cancel on the name prompt must record nothing. OK with a name stores the current
            // total under that name, resets the total to 0 and restarts at puzzle 1.
            Click((Control)Ui.Get(Top(Host(main)), "cancelButton"));
            Assert.Empty(Game.Scores);
            ClickItem(menu, "newgame");
            var input = Top(Host(main));
            ((TextBox)Ui.Get(input, "textBox")).Text = "Ann";
            Click((Control)Ui.Get(input, "okButton"));
            Assert.Equal("Ann", Game.Scores.Single().Name);
            Assert.Equal(total, Game.Scores.Single().TotalScore);
            Assert.Equal("1", Game.CurrentLevelNumber);
            Assert.Equal(0, Game.GameState.TotalScore);

            // The scores screen lists exactly one entry, and closing it returns to the menu, which
            // stayed open under it.
            ClickItem(menu, "scores");
            var scores = (ScoresForm)Top(Host(main));
            scores.Refresh();
            Assert.Single(((ExtendedListControl)Ui.Get(scores, "listControl")).Items);
            Click((Control)Ui.Get(scores, "closeButton"));
            Assert.Same(menu, Top(Host(main)));
            Return(menu);
            Close(main, DialogResult.No);
        }

        [Fact]
        public void OptionsSaveAndRelabelOnOkAndChangeNothingOnCancel()
        {
            MainForm main = Start();
            // Starting from English makes the Russian choice a real change.
            Game.Options.SelectedLanguage = SelectedLanguage.English;
            MenuForm menu = OpenMenu(main);
            ClickItem(menu, "options");
            var options = Top(Host(main));
            ((ComboBox)Ui.Get(options, "languageCombo")).SelectedItem = "Russian";
            // Back discards the choice and must write no settings file.
            Click((Control)Ui.Get(options, "buttonBack"));
            Assert.Equal(SelectedLanguage.English, Game.Options.SelectedLanguage);
            Assert.False(File.Exists(UIHelper.SettingsFileName));

            ClickItem(menu, "options");
            options = Top(Host(main));
            ((ComboBox)Ui.Get(options, "languageCombo")).SelectedItem = "Russian";
            ((CheckBox)Ui.Get(options, "enableSoundsCheckBox")).Checked = false;
            // OK must apply the language at once to the main view and to the menu and write the
            // settings file, which a fresh Options then loads.
            Click((Control)Ui.Get(options, "buttonOk"));
            menu.Refresh();
            Assert.Equal("Сброс", ((Control)Ui.Get(main, "resetButton")).Text);
            Assert.Contains(menu.Controls.Cast<Control>(), c => c.Text == "Уровни");
            var saved = new Options();
            saved.Load(UIHelper.SettingsFileName);
            Assert.Equal(SelectedLanguage.Russian, saved.SelectedLanguage);
            Assert.False(saved.EnableSounds);
            // Language and sounds are put back because Options belongs to the shared manager,
            // which other tests use.
            Game.Options.SelectedLanguage = SelectedLanguage.English;
            Game.Options.EnableSounds = true;
            Return(menu);
            Close(main, DialogResult.No);
        }

        [Fact]
        public void HelpPagesItsTextAndAboutClosesWithOk()
        {
            MainForm main = Start();
            MenuForm menu = OpenMenu(main);
            ClickItem(menu, "help");
            var box = (ExtendedMessageBox)Top(Host(main));
            box.Refresh();
            // Help opens a paged box with Next showing. After Next, Next and Prev,
            // CurrentFirstLine must be 1.
            Assert.True(((Control)Ui.Get(box, "buttonNext")).Visible);
            Click((Control)Ui.Get(box, "buttonNext"));
            Click((Control)Ui.Get(box, "buttonNext"));
            Click((Control)Ui.Get(box, "buttonPrev"));
            Assert.Equal(1, (int)Ui.Get(box, "CurrentFirstLine"));
            Click((Control)Ui.Get(box, "buttonOk"));

            // About shows aboutTitle, and its OK returns to the menu.
            ClickItem(menu, "about");
            box = (ExtendedMessageBox)Top(Host(main));
            Assert.Equal(ResourceManager.Instance.GetString("aboutTitle"), box.MessageTitle);
            Click((Control)Ui.Get(box, "buttonOk"));
            Assert.Same(menu, Top(Host(main)));
            Return(menu);
            Close(main, DialogResult.No);
        }

        [Fact]
        public void ExitCancelsStaysOrClosesWithAndWithoutSavingAndTheNextStartRestores()
        {
            MainForm main = Start();
            Game.LoadPuzzle("3");
            main.UpdateBoardWithPuzzle();
            // Cancel on the exit prompt keeps the main view on top, and No then exits without
            // writing the game file.
            Close(main, DialogResult.Cancel);
            Assert.Same(main, Top(Host(main)));
            Close(main, DialogResult.No);
            Assert.False(File.Exists(main.GameFileName));

            main = Start();
            Game.LoadPuzzle("3");
            main.UpdateBoardWithPuzzle();
            // Yes writes the game file. NewGame then resets the manager, so only loading that file
            // can bring back puzzle 3 on the next host that HostFactory returns.
            Close(main, DialogResult.Yes);
            Assert.True(File.Exists(main.GameFileName));

            Game.NewGame();
            BaseForm again = HostFactory.GetHostForm<BaseForm>();
            again.Show();
            Application.DoEvents();
            Assert.Equal("3", Game.CurrentLevelNumber);
            Close((MainForm)Top(again), DialogResult.No);
        }
    }
}
