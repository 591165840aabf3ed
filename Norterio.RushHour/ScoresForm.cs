using Norterio.RushHour.Objects;
using Norterio.Common.UI.Forms;
using Norterio.Common.UI.Controls;
using Norterio.Common.Localization;
using System.Windows.Forms;
using System;
using Norterio.Common.Drawing;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Drawing.Gestures;
using System.Drawing;
using Norterio.RushHour.Controls;
using Norterio.Common.CustomControls.Controls;

#if WINCE
using Microsoft.WindowsCE.Forms;
#endif

namespace Norterio.RushHour
{
    public class ScoresForm : BaseControl
    {
        private System.ComponentModel.IContainer components;
        private ExtendedListControl listControl;
        private SimpleButton closeButton;
        private string infotext;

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
            // ScoresForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(480, 480);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ScoresForm";
            this.Text = "Scores";
            this.ResumeLayout(false);
        }
        public ScoresForm(HostForm host) : base(host)
        {
        }

        protected override void InitializeControls()
        {
            int closeButtonTop = Height - btnHeight - offSet;

            this.closeButton = UIHelper.CreateButton(ResourceManager.Instance.GetString("okButton"), this, btnWidth, 
                btnHeight, closeButtonTop, new Point(Width - btnWidth - 20, closeButtonTop));
            this.closeButton.BeforeClick += button_BeforeClick;
            this.closeButton.Click += new EventHandler(closeButton_Click);

            this.listControl = new ExtendedListControl();
            this.listControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.listControl.BackColor = System.Drawing.Color.Black;
            this.listControl.AllowSliding = false;
            this.listControl.Theme.BackgroundImage = null;
            this.listControl.ForeColor = System.Drawing.Color.DarkGray;
            this.listControl.Location = new System.Drawing.Point(0, 3 * offSet);
            this.listControl.ShowEntireItem = false;
            this.listControl.Name = "listControl";
            this.listControl.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.listControl.ImagePressed = null;
            this.listControl.SelectedItem = null;
            this.listControl.ImageSelected = null;
            this.listControl.ShowScrollbar = false;
            this.listControl.Size = new System.Drawing.Size(this.Width, this.Height - btnHeight - 5 * offSet);
            this.listControl.StretchHorizontally = true;
            this.listControl.StretchVertically = true;
            this.listControl.TabIndex = 1;
            this.listControl.Image = null;
            this.listControl.ImageMargins = new Norterio.Common.Drawing.Margin()
            {
                All = 6
            };
            this.listControl.TransparencyColor = System.Drawing.Color.Fuchsia;
            this.listControl.Font = wordFont;
            foreach (Score score in GameManager.Instance.Scores)
            {
                listControl.Items.Add(new ScoreView(score));
            }
            this.Controls.Add(this.listControl);
            this.InitializeComponent();
            base.InitializeControls();
        }

        #region Form Callback Methods

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Drawing

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            TextHelper.DrawText(ResourceManager.Instance.GetString("menuScoresText"),
                args.Graphics, offSet, this.titleFont, this.Width);
            using (Font infoFont = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Italic))
                TextHelper.DrawText(infotext, args.Graphics, Height - offSet, 
                    infoFont, this.Width);

            base.DrawForeground(args);
        }
        #endregion
		
        protected override void gestureHandler_Gesture(object sender, GestureEventArgs args)
        {
            this.Invalidate();
        }
    }
}
