/*
 * Plays SetGameForm the way a player would, using the Ui helpers to tap its card and menu buttons
 * and to answer its modal dialogs. Each test then checks the shared GameManager.Instance, the card
 * buttons and the form's message text. Start joins the two sides: it points the resources at the
 * game assembly and, when fresh, deletes the saved settings and game files and turns simple mode
 * off, so the new form deals a full 81-card game. Because every test goes through the same
 * singleton and files, the tests depend on running one at a time.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Norterio.Common.Localization;
using Norterio.SetGame;
using Norterio.SetGame.Objects;
using Xunit;

namespace Norterio.Tests
{
    public class SetGameTests
    {
        /// <summary>
        /// The settings and game files sit next to the game assembly, under the same names the form
        /// uses.
        /// </summary>
        static readonly string Folder = Path.GetDirectoryName(typeof(SetGameForm).Assembly.Location);
        static readonly string SettingsFile = Path.Combine(Folder, SetGameForm.settingsFileName);
        static readonly string GameFile = Path.Combine(Folder, SetGameForm.gameFileName);

        /// <summary>
        /// This is the singleton the form works on, so whatever the form does shows up here.
        /// </summary>
        static GameManager Game { get { return GameManager.Instance; } }

        static SetGameForm Start(bool fresh = true)
        {
            // Makes the localized string lookups resolve against the game assembly's resources.
            ResourceManager.Instance.CallingAssembly = typeof(SetGameForm).Assembly;
            if (fresh)
            {
                // Without the saved files, the form starts a new game instead of restoring one.
                // File.Delete does not throw when the file is missing.
                File.Delete(SettingsFile);
                File.Delete(GameFile);
                Game.Options.SimpleMode = false;
            }
            var form = new SetGameForm();
            form.Show();
            // Lets the form's load and paint messages run before the test inspects it.
            Application.DoEvents();
            return form;
        }

        static object[] Buttons(SetGameForm form)
        {
            // The buttons are read through reflection as plain objects, and their members are
            // reached with Ui.Get.
            return ((IEnumerable)Ui.Get(form, "cardButtons")).Cast<object>().ToArray();
        }

        static void TapCard(SetGameForm form, Card card)
        {
            // Ui.Get returns object, so == compares references and finds the button holding this
            // exact Card instance. The tap lands on the centre of that button's ClientArea, in
            // form coordinates.
            object button = Buttons(form).First(b => Ui.Get(b, "Card") == card);
            var area = (Rectangle)Ui.Get(button, "ClientArea");
            Ui.Tap(form, area.Left + area.Width / 2, area.Top + area.Height / 2);
        }

        static string Message(SetGameForm form)
        {
            return (string)Ui.Get(form, "infoMessage");
        }

        [Fact]
        public void StartDealsTwelveCardsAndRestoresASavedGame()
        {
            using (SetGameForm form = Start())
            {
                Assert.Equal(12, Buttons(form).Length);
                Assert.Equal(81, Game.CurrentCards.Count + Game.OpenedCards.Count);
                while (Game.GetAvailableSet() == null)
                    Game.AddCards();
                Assert.Equal(TurnResult.Success, Game.TryMakeTurn(Game.GetAvailableSet()));
                Game.SaveGame(GameFile);
            }
            // The state is recorded after taking one set and saving. NewGame then overwrites it,
            // so matching it later proves it came from the saved file.
            var saved = Game.OpenedCards.Select(c => c.Key).ToList();
            Set taken = Game.OpenSets.Single();
            int left = Game.CurrentCards.Count;
            Game.NewGame();
            // With fresh false the game file is kept, and the new form is expected to load it.
            using (SetGameForm form = Start(false))
            {
                Assert.Equal(saved, Game.OpenedCards.Select(c => c.Key));
                Assert.Equal(taken, Game.OpenSets.Single());
                Assert.Equal(left, Game.CurrentCards.Count);
                Assert.Equal(saved.Count, Buttons(form).Length);
            }
        }

        [Fact]
        public void PickingCardsTakesRightSetsAndRefusesWrongOrFourthCards()
        {
            using (SetGameForm form = Start())
            {
                while (Game.GetAvailableSet() == null)
                    Ui.TapButton(form, "buttonAddCards");
                Set right = Game.GetAvailableSet();
                Card[] others = Game.OpenedCards.Where(c => !right.Contains(c)).ToArray();
                // Only one card completes a pair, and that card is right[2], which others leaves
                // out. So any remaining open card makes a wrong third pick.
                Card[] wrong = { right[0], right[1], others.First(c => !SetHelper.IsSetCorrect(right[0], right[1], c)) };
                foreach (Card card in wrong)
                    TapCard(form, card);
                Assert.Equal(ResourceManager.Instance.GetString("wrong"), Message(form));
                Assert.Empty(Game.OpenSets);
                // A wrong triple stays selected and nothing is taken.
                Assert.Equal(3, Buttons(form).Count(b => (bool)Ui.Get(b, "Selected")));

                TapCard(form, others.First(c => !wrong.Contains(c)));
                // While three cards are selected, tapping a fourth changes nothing.
                Assert.Equal(3, Buttons(form).Count(b => (bool)Ui.Get(b, "Selected")));

                // Tapping the wrong third card again clears it, so right[2] becomes the third pick
                // and completes the set.
                TapCard(form, wrong[2]);
                TapCard(form, right[2]);
                Assert.Equal(ResourceManager.Instance.GetString("right"), Message(form));
                Assert.Equal(right, Game.OpenSets.Single());
                Assert.True(Game.OpenedCards.Count >= 12);
                // After the set is taken, there is one button for each open card.
                Assert.Equal(Game.OpenedCards.Count, Buttons(form).Length);
                Assert.DoesNotContain(right[0], Game.OpenedCards);
            }
        }

        [Fact]
        public void HintHighlightsASetOrSaysThereIsNone()
        {
            using (SetGameForm form = Start())
            {
                while (Game.GetAvailableSet() == null)
                    Ui.TapButton(form, "buttonAddCards");
                Ui.TapButton(form, "buttonHint");
                var highlighted = Buttons(form).Where(b => (bool)Ui.Get(b, "Highlighted")).Select(b => (Card)Ui.Get(b, "Card")).ToArray();
                Assert.Equal(3, highlighted.Length);
                Assert.True(SetHelper.IsSetCorrect(highlighted[0], highlighted[1], highlighted[2]));

                // Removing the first card of every available set, directly in the model, leaves
                // the board with no set. ToList snapshots the sets first, because each removal
                // changes what GetAvailableSets returns.
                foreach (Set set in Game.GetAvailableSets().ToList())
                    Game.OpenedCards.Remove(set[0]);
                Ui.TapButton(form, "buttonHint");
                Assert.Equal(ResourceManager.Instance.GetString("noSets"), Message(form));
            }
        }

        [Fact]
        public void AddCardsDealsThreeMoreUntilMoreThanTwentyAreOpen()
        {
            using (SetGameForm form = Start())
            {
                Ui.TapButton(form, "buttonAddCards");
                // Each press deals three cards: 12, 15, 18, 21.
                Assert.Equal(15, Buttons(form).Length);
                Ui.TapButton(form, "buttonAddCards");
                Ui.TapButton(form, "buttonAddCards");
                Assert.Equal(21, Game.OpenedCards.Count);
                // With 21 cards open, more than twenty, the press is refused and only the message
                // changes.
                Ui.TapButton(form, "buttonAddCards");
                Assert.Equal(21, Game.OpenedCards.Count);
                Assert.Equal(ResourceManager.Instance.GetString("noMoreCardsCanBeAdded"), Message(form));

                Ui.TapButton(form, "buttonNewGame");
                Assert.Equal(12, Buttons(form).Length);
                // A new game deals 12 cards again and leaves 69 in the deck.
                Assert.Equal(69, Game.CurrentCards.Count);
            }
        }

        [Fact]
        public void SettingsApplyAndSaveOnOkAndChangeNothingOnBack()
        {
            using (SetGameForm form = Start())
            {
                // The answer is registered before the tap, because the options menu is modal.
                // TapButton only returns after the answer has closed it.
                Ui.WhenShown<OptionsMenu>(menu =>
                {
                    ((CheckBox)Ui.Get(menu, "simpleModeCheckBox")).Checked = true;
                    ((ComboBox)Ui.Get(menu, "languageCombo")).SelectedItem = "Russian";
                    Ui.TapButton(menu, "buttonBack");
                });
                Ui.TapButton(form, "buttonSettings");
                // Back discards the changes: simple mode stays off and no settings file is
                // written.
                Assert.False(Game.Options.SimpleMode);
                Assert.False(File.Exists(SettingsFile));

                Ui.WhenShown<OptionsMenu>(menu =>
                {
                    ((CheckBox)Ui.Get(menu, "simpleModeCheckBox")).Checked = true;
                    ((CheckBox)Ui.Get(menu, "enableSoundsCheckBox")).Checked = false;
                    ((ComboBox)Ui.Get(menu, "languageCombo")).SelectedItem = "Russian";
                    Ui.TapButton(menu, "buttonOk");
                });
                Ui.TapButton(form, "buttonSettings");
                Assert.True(Game.Options.SimpleMode);
                // OK applies simple mode at once, rebuilding a 27-card deck and dealing twelve.
                Assert.Equal(27, Game.CurrentCards.Count + Game.OpenedCards.Count);
                Assert.Equal(12, Buttons(form).Length);
                // The language switch is visible through the resource lookup, which now returns
                // the Russian resource text for "wrong".
                Assert.Equal("Неверно!", ResourceManager.Instance.GetString("wrong"));

                var reloaded = new Options();
                reloaded.Load(SettingsFile);
                Assert.True(reloaded.SimpleMode);
                Assert.False(reloaded.EnableSounds);
                Assert.Equal(SelectedLanguage.Russian, reloaded.SelectedLanguage);
                // Puts the shared options back to English for the tests that follow.
                Game.Options.SelectedLanguage = SelectedLanguage.English;
            }
        }

        [Fact]
        public void HelpPagesItsLongTextAndAboutClosesWithOk()
        {
            using (SetGameForm form = Start())
            {
                // The value -1 stays only if the help box never appears, and the assertion below
                // then fails.
                int firstLineAfterNext = -1;
                Ui.WhenShown<ExtendedMessageBox>(box =>
                {
                    Assert.Equal(ResourceManager.Instance.GetString("helpTitle"), box.MessageTitle);
                    // Forces a repaint before the paging state is read.
                    box.Refresh();
                    Assert.True((bool)Ui.Get(box, "showNextPrevButtons"));
                    Ui.TapButton(box, "buttonNext");
                    Ui.TapButton(box, "buttonNext");
                    Ui.TapButton(box, "buttonPrev");
                    firstLineAfterNext = (int)Ui.Get(box, "CurrentFirstLine");
                    Ui.TapButton(box, "buttonOk");
                });
                Ui.TapButton(form, "buttonHelp");
                Assert.Equal(1, firstLineAfterNext);

                ExtendedMessageBox about = null;
                Ui.WhenShown<ExtendedMessageBox>(box => { about = box; Ui.TapButton(box, "buttonOk"); });
                Ui.TapButton(form, "buttonAbout");
                Assert.Equal(ResourceManager.Instance.GetString("aboutTitle"), about.MessageTitle);
                // A disposed Bitmap throws ArgumentException when its properties are read, so this
                // checks that the about box released its bitmap on closing.
                Assert.Throws<System.ArgumentException>(() => ((Bitmap)Ui.Get(about, "offBitmap")).Width);
            }
        }

        [Fact]
        public void ExitAsksAndSavesTheGameOnlyOnYes()
        {
            using (SetGameForm form = Start())
            {
                // Answering No cancels the exit: the form stays shown and no game file is saved.
                Ui.WhenShown<ExtendedMessageBox>(box => Ui.TapButton(box, "buttonNo"));
                Ui.TapButton(form, "buttonExit");
                Assert.True(form.Visible);
                Assert.False(File.Exists(GameFile));

                Ui.WhenShown<ExtendedMessageBox>(box => Ui.TapButton(box, "buttonYes"));
                Ui.TapButton(form, "buttonExit");
                // Answering Yes saves the game and closes or hides the form.
                Assert.True(form.IsDisposed || !form.Visible);
                Assert.True(File.Exists(GameFile));
            }
        }
    }
}
