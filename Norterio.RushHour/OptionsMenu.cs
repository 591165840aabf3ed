using Norterio.RushHour.Objects;
using Norterio.Common.UI.Forms;
using Norterio.Common.UI.Controls;
using Norterio.Common.Localization;
using System.Windows.Forms;
using System;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Drawing.Gestures;
using System.Drawing;
using Norterio.Common.Drawing;
using Norterio.Common.CustomControls.Controls;
#if WINCE
using Microsoft.WindowsCE.Forms;
#endif
namespace Norterio.RushHour
{
    public class OptionsMenu : BaseControl
    {
        private System.ComponentModel.IContainer components;
        private int iStart;
        private int iStepY;
        private SimpleButton buttonBack;
        private Point[] ButtonGridPosition;
        private SimpleButton buttonOk;
        private int buttonsTop;
        private ComboBox languageCombo;
        private CheckBox enableSoundsCheckBox;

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
            // OptionsMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(480, 640);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "OptionsMenu";
            this.Text = "Options";
            this.ResumeLayout(false);
        }

        public OptionsMenu(HostForm host) : base(host)
        {
            InitializeComponent();
        }

        protected override void InitializeControls()
        {
            iStart = Height <= 320 ? 15 : 30;
            iStepY = Height <= 320 ? 18 : 40;

            ButtonGridPosition = new Point[]{
               new Point(iStart, iStart),
			   new Point(iStart, iStart+1*iStepY),
			   new Point(iStart, iStart+2*iStepY),
			   new Point(iStart, iStart+3*iStepY),
			   new Point(iStart, iStart+4*iStepY),
               new Point(iStart, iStart+5*iStepY),
               new Point(iStart, iStart+6*iStepY),
               new Point(iStart, iStart+7*iStepY),
               new Point(iStart, iStart+8*iStepY),
               new Point(iStart, iStart+9*iStepY)
                };

            buttonsTop = Height - btnHeight - 20;

            buttonOk = UIHelper.CreateButton(ResourceManager.Instance.GetString("okButton"), this,
                btnWidth, btnHeight, buttonsTop, new Point(Width - 2*(btnWidth + 20), buttonsTop));
            buttonOk.Click += new EventHandler(buttonOk_Click);
            buttonOk.BeforeClick += button_BeforeClick;

            buttonBack = UIHelper.CreateButton(ResourceManager.Instance.GetString("cancelButton"), this,
                btnWidth, btnHeight, buttonsTop, new Point(Width - (btnWidth + 20), buttonsTop));
            buttonBack.Click += new EventHandler(buttonBack_Click);
            buttonBack.BeforeClick += button_BeforeClick;
            
            this.addSoundsCheckBox();
            this.addLanguageCombo();

            base.InitializeControls();
        }

        private void addSoundsCheckBox()
        {
            this.enableSoundsCheckBox = this.CreateCheckBox(GameManager.Instance.Options.EnableSounds, "soundsOption",
                4);
        }

        private CheckBox CreateCheckBox(bool isChecked, string resourceKey, int position)
        {
            CheckBox result = new CheckBox()
            { Checked = isChecked, Text = ResourceManager.Instance.GetString(resourceKey), Top = ButtonGridPosition[position].Y,
                Left = ButtonGridPosition[position].X, BackColor = Color.Black, ForeColor = Color.White, Font = wordFont,
                Height = this.GetItemHeight()};

            result.Width = this.Width - result.Left;
            this.Controls.Add(result);
            return result;
        }

        private int GetItemHeight()
        {
            if (Height > 320)
            {
                return 35;
            }
            return 17;
        }

        private void addLanguageCombo()
        {
            languageCombo = new ComboBox();
            languageCombo.Items.Add("Russian");
            languageCombo.Items.Add("English");
            languageCombo.SelectedItem = LanguageHelper.GetLanguageName(GameManager.Instance.Options.SelectedLanguage);
            languageCombo.Top = ButtonGridPosition[2].Y;
            languageCombo.Left = this.Width/2;
            languageCombo.Width = this.Width / 3;
            this.Controls.Add(languageCombo);
        }

        private void buttonBack_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            try
            {
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                GameManager.Instance.Options.SelectedLanguage = LanguageHelper.GetLanguage(languageCombo.SelectedItem.ToString());
                GameManager.Instance.Options.EnableSounds = enableSoundsCheckBox.Checked;
				System.Windows.Forms.Cursor.Current = Cursors.Default;
                this.DialogResult = DialogResult.OK;

            }
            catch (Exception ex)
            {				
				System.Windows.Forms.Cursor.Current = Cursors.Default;
                UIHelper.ShowError(ex);
            }
        }

        #region Draw Methods

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            args.Graphics.Clear(BackColor);
            TextHelper.DrawText(ResourceManager.Instance.GetString("languageTitleOption"), args.Graphics, this.ButtonGridPosition[2].X,
                this.ButtonGridPosition[2].Y, this.wordFont);
            TextHelper.DrawText(ResourceManager.Instance.GetString("optionsTitle"),
                args.Graphics, this.ButtonGridPosition[0].Y, this.titleFont, this.Width);
            base.DrawForeground(args);
        }

        #endregion
    }
}
