/*
 * Shared helpers for the game's forms: an error dialog, sized title fonts, sound playback gated by
 * the options, image and text button factories, and the settings file path. The sound methods read
 * GameManager's EnableSounds flag on each call before reaching the SoundHelper singleton, so
 * switching sounds off takes effect at once. Both button factories build a control, add it to the
 * owner's Controls and return it for further setup.
 */
using System;
using System.Text;
using Norterio.Common.Drawing.Helpers;
using System.Drawing;
using Norterio.Common.UI.Controls;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Norterio.RushHour.Objects;
using Norterio.Common.UI.Forms;
using Norterio.Common.Localization;

namespace Norterio.RushHour
{
    public static class UIHelper
    {
        public const string settingsFileName = "NorterioRushHourGameSettings.ini";

        public static void ShowError(Exception exception)
        {
            // The box is owned by the host form and disposed by using once the modal ShowDialog
            // returns.
            using (ExtendedMessageBox messageBox = new ExtendedMessageBox(MessageBoxMode.Info, HostFactory.GetHostForm<BaseForm>()))
            {
                messageBox.MessageText = ResourceManager.Instance.GetString("generalErrorInfo");
                messageBox.ShowDialog();
            }
        }

        public static Font GetTitleFont(int width, int height)
        {
            // Size depends on height alone: 240 or less gives 10, 241 to 320 gives 12, anything
            // larger gives 14, so a height of 320 yields 12.
            return new Font("Tahoma", height <= 240 ? 10 : (height <= 320 ? 12 : 14), FontStyle.Regular);
        }

        public static void PlayClick()
        {
            if (GameManager.Instance.Options.EnableSounds)
            {
                SoundHelper.Instance.PlayClickSound();
            }
        }

        public static void PlayFailureClick()
        {
            if (GameManager.Instance.Options.EnableSounds)
            {
                SoundHelper.Instance.PlayClickSound();
            }
        }

        public static void PlayEngine()
        {
            if (GameManager.Instance.Options.EnableSounds)
            {
                SoundHelper.Instance.PlayEngineSound();
            }
        }

        public static ExtendedImageButton CreateButton(ContainerControl owner, int btnWidth, int btnHeight, int btnTop, string notPressedResourceKey, string pressedResourceKey, Point buttonPosition)
        {
            // Both images load from resources in the owner's assembly, named by appending each key
            // to "Norterio.RushHour", so keys need to begin with a dot.
            ExtendedImageButton basicButton = new ExtendedImageButton()
            {
                Image = new System.Drawing.Bitmap(owner.GetType().Assembly.GetManifestResourceStream("Norterio.RushHour" + notPressedResourceKey)),
                ImagePressed = new System.Drawing.Bitmap(owner.GetType().Assembly.GetManifestResourceStream("Norterio.RushHour" + pressedResourceKey)),
                Width = btnWidth,
                Height = btnHeight
            };
            basicButton.Location = buttonPosition;
            owner.Controls.Add(basicButton);
            return basicButton;
        }

        public static SimpleButton CreateButton(string text, ContainerControl owner, int width, int height, int top, Point location)
        {
            // High-resolution owners get a 7-point bold font, others a 10-point one.
            SimpleButton button = new SimpleButton()
            {
                Location = location,
                Width = width,
                Height = height,
                Text = text,
                Font = new System.Drawing.Font(FontFamily.GenericSansSerif, EnvironmentHelper.IsHighResolution(owner) ? 7 : 10, System.Drawing.FontStyle.Bold),
                ForeColor = System.Drawing.Color.White
            };

            owner.Controls.Add(button);
            return button;
        }

        public static string SettingsFileName
        {
            get
            {
                // Builds the path in the executing assembly's folder, joined with a forward slash.
                return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "/" + settingsFileName;
            }
        }
    }
}
