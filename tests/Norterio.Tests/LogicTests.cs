/*
 * Checks the parts that need no screen: mapping between languages and cultures, resource lookups,
 * the image scaling and text wrapping helpers, and the Rush Hour vehicles, puzzle cards,
 * solutions, options and game manager. Several tests change shared singletons, the culture and
 * calling assembly of ResourceManager.Instance and the state of GameManager.Instance. Some of them
 * restore or clear that state, and others set it before reading it. Puzzle cards are built from a
 * definition string of vehicle codes followed by solution steps, and the game manager replays
 * those steps to prove that every puzzle can be solved.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norterio.Common.Drawing;
using Norterio.Common.Localization;
using Norterio.RushHour.Objects;
using Xunit;

namespace Norterio.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void LanguagesMapBothWaysWithEnglishAsFallback()
        {
            // Unknown enum values such as 42 fall back to English. A regional culture such as
            // de-AT maps to German by its language, and the invariant culture maps to English.
            Assert.Equal("ru", LanguageHelper.GetCultureInfo(SelectedLanguage.Russian).Name);
            Assert.Equal("en", LanguageHelper.GetCultureInfo((SelectedLanguage)42).Name);
            Assert.Equal(SelectedLanguage.German, LanguageHelper.GetSelectedLanguageFromCultureInfo(new CultureInfo("de-AT")));
            Assert.Equal(SelectedLanguage.English, LanguageHelper.GetSelectedLanguageFromCultureInfo(CultureInfo.InvariantCulture));
            // GetLanguageName and GetLanguage must round-trip, but the lowercase name "german" is
            // not recognised and falls back to English.
            Assert.Equal(SelectedLanguage.Russian, LanguageHelper.GetLanguage(LanguageHelper.GetLanguageName(SelectedLanguage.Russian)));
            Assert.Equal(SelectedLanguage.English, LanguageHelper.GetLanguage("german"));
        }

        [Fact]
        public void ButtonNamesFollowTheCulture()
        {
            var rm = ResourceManager.Instance;
            CultureInfo old = rm.Culture;
            try
            {
                // A button image name is the base name, then the culture's language and then
                // _pressed when pressed: "yes" pressed under ru gives yes_ru_pressed. The
                // invariant culture adds no language part. The finally block puts back the culture
                // because the instance is shared.
                rm.Culture = new CultureInfo("ru");
                Assert.Equal("yes_ru_pressed", LocalizationHelper.GetLocalizedButtonName("yes", true));
                rm.Culture = new CultureInfo("de");
                Assert.Equal("no_de", LocalizationHelper.GetLocalizedButtonName("no", false));
                rm.Culture = CultureInfo.InvariantCulture;
                Assert.Equal("ok_pressed", LocalizationHelper.GetLocalizedButtonName("ok", true));
            }
            finally
            {
                rm.Culture = old;
            }
        }

        [Fact]
        public void LookupsNeedAnAssemblyAndKeysJoinFormAndControl()
        {
            var rm = ResourceManager.Instance;
            // Assigning a null calling assembly throws, and looking up a string while no assembly
            // is set throws InvalidOperationException.
            Assert.Throws<NullReferenceException>(() => rm.CallingAssembly = null);
            Assert.Throws<InvalidOperationException>(() => rm.GetString("about"));
            // A resource name joins the last part of the form's type name and the control name
            // with an underscore, and dots in the control name also become underscores: Form and
            // a.b give Form_a_b.
            Assert.Equal("MainForm_btnStart", rm.GetResourceName("Norterio.SetGame.MainForm", "btnStart"));
            Assert.Equal("Form_a_b", rm.GetResourceName("Form", "a.b"));
            // Once the SetGame assembly is the source, the same key yields a different text for
            // each culture.
            rm.CallingAssembly = typeof(Norterio.SetGame.SetGameForm).Assembly;
            rm.Culture = new CultureInfo("ru");
            Assert.Equal("Неверно!", rm.GetString("wrong"));
            rm.Culture = new CultureInfo("en");
            Assert.Equal("Wrong!", rm.GetString("wrong"));
        }
    }

    public class DrawingTests
    {
        [Fact]
        public void ScaledSizesUseTheTargetsShapeAndTheTopLeftPixelIsTheBackground()
        {
            using (var form = new Form { Width = 480, Height = 640 })
            using (var image = new Bitmap(800, 600))
            {
                // The back image keeps its own aspect ratio at the form's width: an 800 by 600
                // image on a 480-wide form gives 480 by 360.
                Assert.Equal(new Size(form.Width, form.Width * 600 / 800), DrawingHelper.GetbitmapBackImageScaledSize(form, image));
            }
            using (var tall = new Bitmap(600, 800))
            {
                // A 600 by 800 image fitted into 300 by 200 is limited by height: 200/800 is a
                // scale of 0.25, which gives 150 by 200.
                Assert.Equal(new Size(150, 200), DrawingHelper.GetScaledSize(new Rectangle(0, 0, 300, 200), tall));
                tall.SetPixel(0, 0, Color.Magenta);
                // The transparent colour is read from pixel (0,0), so painting that pixel magenta
                // must give magenta back.
                Assert.Equal(Color.Magenta.ToArgb(), DrawingHelper.GetTransparentColor(tall).ToArgb());
            }
        }

        [Fact]
        public void TextWrapsAtWordsWithinTheWidth()
        {
            using (var bitmap = new Bitmap(10, 10))
            using (var g = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            {
                // Joining the lines must give back the text plus one trailing space, so no
                // separator is lost or doubled. Each line, without its trailing space, must
                // measure 100 pixels wide or less.
                string text = string.Join(" ", Enumerable.Repeat("word", 40));
                var lines = Norterio.Common.Drawing.Helpers.TextHelper.GetLines(text, g, font, new Size(100, 500));
                Assert.True(lines.Count > 4);
                Assert.Equal(text + " ", string.Concat(lines));
                Assert.All(lines, l => Assert.True(g.MeasureString(l.TrimEnd(), font).Width <= 100));
                // MeasureStringEx must keep the width within the 100-pixel rectangle and let the
                // height grow past four lines, well beyond the rectangle's 10 pixels.
                Size size = Norterio.Common.Drawing.Helpers.TextHelper.MeasureStringEx(g, text, font, new Rectangle(0, 0, 100, 10));
                Assert.True(size.Width <= 100 && size.Height > 4 * font.Height);
            }
        }
    }

    public class RushHourObjectsTests
    {
        /// <summary>
        /// The definition holds comma-separated vehicle codes, then '|' and the solution steps, as
        /// the definitions used here show; Load parses it.
        /// </summary>
        static PuzzleCard Card(string definition)
        {
            var card = new PuzzleCard("1", Difficulty.Beginner, definition);
            card.Load();
            return card;
        }

        [Fact]
        public void VehicleCodesGiveIdLengthAxisAndCell()
        {
            // O3V41 gives id O, length 3, vertical, column 4 and row 1. The image id joins the id
            // and the axis letter, and the rectangle's extent along the axis is the length minus
            // one, here a height of 2. An X vehicle is the red car.
            Vehicle v = VehicleFactory.Instance.CreateVehicle("O3V41");
            Assert.Equal("O", v.Id);
            Assert.Equal(3, v.Length);
            Assert.Equal(VehicleOrientation.Vertical, v.VehicleOrientation);
            Assert.Equal(new Point(4, 1), v.CurrentLocation);
            Assert.Equal("OV", v.ImageResourceId);
            Assert.Equal(new Rectangle(4, 1, 0, 2), v.VehicleRectangle);
            Assert.True(VehicleFactory.Instance.CreateVehicle("X2H02").IsRedCar);
        }

        [Fact]
        public void MovesMustStayOnTheBoardOnTheAxisAndClearOfOthers()
        {
            // X covers (1,2)-(2,2), A covers (3,1)-(3,2) and O covers (0,5)-(2,5), on a board six
            // cells wide and six high.
            PuzzleCard card = Card("X2H12,A2V31,O3H05|AU1,XR3");
            Vehicle x = card.Vehicles["X"], a = card.Vehicles["A"], o = card.Vehicles["O"];
            Assert.True(card.CheckMove(x, new Point(0, 2)));
            // X at (2,2) would share cell (3,2) with A. X at (4,2) would be clear of A at its end
            // yet is still refused, so the cells passed on the way count as well.
            Assert.False(card.CheckMove(x, new Point(2, 2)));
            Assert.True(card.CheckMove(a, new Point(3, 0)));
            Assert.False(card.CheckMove(x, new Point(4, 2)));
            // Targets off the vehicle's axis are refused, as are ends past an edge: A at row 5
            // would need row 6, O at column 4 would need column 6, and column -1 is off the board.
            Assert.False(card.CheckMove(x, new Point(1, 3)));
            Assert.False(card.CheckMove(a, new Point(4, 1)));
            Assert.False(card.CheckMove(a, new Point(3, 5)));
            Assert.False(card.CheckMove(o, new Point(4, 5)));
            Assert.False(card.CheckMove(o, new Point(-1, 5)));
            Assert.True(card.CheckMove(o, new Point(3, 5)));
        }

        [Fact]
        public void SolutionsParseIntoStepsThatGiveDestinations()
        {
            // Each step is a vehicle id, a direction letter and a cell count. CalculateDestination
            // adds the count along the direction without clamping, so CL4 from (2,0) gives (-2,0).
            var solution = new PuzzleSolution("AU1,XR3,BD2,CL4");
            Assert.Equal(4, solution.Steps.Count);
            Assert.Equal("X", solution.Steps[1].VehicleId);
            Assert.Equal(new Point(4, 2), solution.Steps[1].CalculateDestination(new Point(1, 2)));
            Assert.Equal(new Point(3, 3), solution.Steps[0].CalculateDestination(new Point(3, 4)));
            Assert.Equal(new Point(0, 3), solution.Steps[2].CalculateDestination(new Point(0, 1)));
            Assert.Equal(new Point(-2, 0), solution.Steps[3].CalculateDestination(new Point(2, 0)));
            // A definition with no '|' part fails in Load with IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => Card("X2H12"));
        }

        [Fact]
        public void EveryPuzzleIsSolvedByReplayingItsOwnSolution()
        {
            // Uses a new manager rather than the shared instance. Puzzle numbers must run 1 to
            // Count in collection order, and each of the four difficulties must have at least two
            // cards.
            var gm = new GameManager();
            var cards = gm.PuzzleCardCollection;
            Assert.Equal(Enumerable.Range(1, cards.Count).Select(i => i.ToString()), cards.Select(c => c.PuzzleNumber));
            foreach (Difficulty d in new[] { Difficulty.Beginner, Difficulty.Intermediate, Difficulty.Advanced, Difficulty.Expert })
                Assert.True(cards.Count(c => c.Difficulty == d) >= 2);
            int previous = 0;
            // Cards are taken by difficulty and keep their collection order within a difficulty.
            // Beginner cards set the bar to 1, so from the first later card on each solution must
            // be at least as long as the one before.
            foreach (PuzzleCard card in cards.OrderBy(c => c.Difficulty))
            {
                gm.LoadPuzzle(card.PuzzleNumber);
                Assert.True(card.PuzzleSolution.Steps.Count >= previous);
                previous = card.Difficulty == Difficulty.Beginner ? 1 : card.PuzzleSolution.Steps.Count;
                bool exited = false;
                card.RedCarExit += (s, e) => exited = true;
                // Every step must be legal. RedCarExit must not fire before any move but must fire
                // by the end, so only the last move may raise it; ResetPuzzle then returns every
                // vehicle to its initial cell.
                foreach (PuzzleSolutionStep step in card.PuzzleSolution.Steps.Values)
                {
                    Vehicle v = card.Vehicles[step.VehicleId];
                    Point to = step.CalculateDestination(v.CurrentLocation);
                    Assert.True(card.CheckMove(v, to), card.PuzzleNumber + ": " + step.VehicleId);
                    Assert.False(exited);
                    v.MoveTo(to);
                }
                Assert.True(exited, card.PuzzleNumber);
                card.ResetPuzzle();
                Assert.All(card.Vehicles, v => Assert.Equal(v.InitialLocation, v.CurrentLocation));
            }
        }

        [Fact]
        public void ChoosingALanguageSwitchesTheCultureOnceAndTellsListeners()
        {
            // Setting the same language again raises no second LanguageChanged, and each change
            // also sets the culture of the shared ResourceManager.
            var options = new Options();
            int raised = 0;
            options.LanguageChanged += (s, e) => raised++;
            ResourceManager.Instance.Culture = CultureInfo.InvariantCulture;
            options.SelectedLanguage = SelectedLanguage.Russian;
            Assert.Equal("ru", ResourceManager.Instance.Culture.Name);
            options.SelectedLanguage = SelectedLanguage.Russian;
            Assert.Equal(1, raised);
            options.SelectedLanguage = SelectedLanguage.English;
            Assert.Equal("en", ResourceManager.Instance.Culture.Name);
        }

        [Fact]
        public void GameManagerCountsMovesSolvedPuzzlesAndSavesItsState()
        {
            // The shared instance may still hold solved puzzles from other tests, so ClearState
            // runs first.
            var gm = GameManager.Instance;
            gm.ClearState();
            gm.NewGame();
            Assert.Equal("1", gm.CurrentLevelNumber);
            PuzzleCard card = gm.CurrentPuzzleCard;
            // Moving the vehicles directly, without going through the manager, must still count
            // the moves and mark level 1 solved.
            foreach (PuzzleSolutionStep step in card.PuzzleSolution.Steps.Values)
                card.Vehicles[step.VehicleId].MoveTo(step.CalculateDestination(card.Vehicles[step.VehicleId].CurrentLocation));
            Assert.Equal(card.PuzzleSolution.Steps.Count, gm.CurrentMoves);
            Assert.True(gm.GetIsLevelSolved("1"));
            Assert.Equal(1, gm.GetSolvedState(card.Difficulty).Solved);
            Assert.Equal(gm.GetPuzzleCardNumbersForDifficulty(card.Difficulty).Count, gm.GetSolvedState(card.Difficulty).Total);
            // Solving puzzle 1 gives a total of 10; an Intermediate puzzle done in 10 moves
            // against a best of 8 is expected to score 80.
            Assert.Equal(10, gm.GameState.TotalScore);
            Assert.Equal(80, new PuzzleState { IsCompleted = true, BestMoves = 8, Moves = 10, Difficulty = Difficulty.Intermediate }.Score);
            Assert.False(gm.AreAllPuzzlesSolved);

            gm.LoadPuzzle("3");
            Assert.Equal("3", gm.CurrentLevelNumber);
            gm.Scores.Add(new Score { Name = "Ann", TotalScore = 7 });
            // Level, solved marks, total score and score list are each reset after saving, and
            // loading onto a new game must bring back every one of them from the file.
            string file = Path.GetTempFileName();
            gm.SaveGame(file);
            int total = gm.GameState.TotalScore;
            gm.ClearState();
            gm.Scores = new System.Collections.Generic.List<Score>();
            gm.NewGame();
            gm.LoadGame(file);
            File.Delete(file);
            Assert.Equal("3", gm.CurrentLevelNumber);
            Assert.True(gm.GetIsLevelSolved("1"));
            Assert.Equal(total, gm.GameState.TotalScore);
            Assert.Equal("Ann", gm.Scores.Single().Name);

            // AreAllPuzzlesSolved turns true only once every puzzle state is completed, and
            // ClearState drops the solved marks again.
            foreach (PuzzleState state in gm.GameState.Puzzles)
                state.IsCompleted = true;
            Assert.True(gm.AreAllPuzzlesSolved);
            gm.ClearState();
            Assert.False(gm.GetIsLevelSolved("1"));
        }
    }
}
