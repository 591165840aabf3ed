/*
 * Shows a modal message, either as Info with OK, Question with Yes and No, or YesNoCancel, and
 * scrolls long text with previous and next image buttons. InitializeControls computes the button
 * row position and builds the buttons. Paint measures the title and message, recomputes Lines and
 * decides whether the scroll buttons show. The scroll buttons move CurrentFirstLine and repaint
 * only the text rectangle that the last paint stored. Each action button sets DialogResult.
 */
namespace Norterio.RushHour
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Norterio.Common.Drawing.Helpers;
    using Norterio.Common.Localization;
    using Norterio.Common.UI.Controls;
    using Norterio.Common.UI.Forms;

    /// <summary>
    /// The extended message box.
    /// </summary>
    public class ExtendedMessageBox : BaseControl
    {
        #region Fields
        
        private IContainer components = null;

        private SimpleButton buttonCancel;
        private ExtendedImageButton buttonNext;
        private SimpleButton buttonNo;
        private SimpleButton buttonOk;
        private ExtendedImageButton buttonPrev;

        /// <summary>
        /// Top of the button row, derived from the control height in InitializeControls; action and
        /// scroll buttons are placed on it.
        /// </summary>
        private int buttonsTop;
        private SimpleButton buttonYes;

        /// <summary>
        /// Index into Lines of the first line drawn while the text scrolls; changed only through
        /// the bounds-checked CurrentFirstLine setter.
        /// </summary>
        private int currentFirstLine;

        private Font messageFont;

        private string messageText;

        /// <summary>
        /// Area for scrolled text, stored by each paint so the scroll buttons can invalidate just
        /// that region.
        /// </summary>
        private Rectangle textRectangle;

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ExtendedMessageBox
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.Black;
            this.Location = new Point(0, 0);
            this.Name = "ExtendedMessageBox";
            this.Text = "Message";
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Read only when CreateActionButtons runs, so changing it later does not rebuild the
        /// buttons.
        /// </summary>
        private MessageBoxMode mode;

        /// <summary>
        /// Defaults to Info mode, which has a single OK button.
        /// </summary>
        public ExtendedMessageBox(HostForm hostForm)
            : this(MessageBoxMode.Info, hostForm)
        {
        } 

        public ExtendedMessageBox(MessageBoxMode mode, HostForm hostForm)
            : base(hostForm)
        {
            this.InitializeComponent();

            // The mode only selects which action buttons CreateActionButtons builds.
            this.MessageBoxMode = mode;
        }

        public MessageBoxMode MessageBoxMode
        {
            get
            {
                return this.mode;
            }

            set
            {
                this.mode = value;
            }
        }

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value> The message text. </value>
        public string MessageText
        {
            get
            {
                return this.messageText;
            }

            set
            {
                this.messageText = value;
                // The font shrinks for longer messages: 21 or more characters get 8 pt, 20 or
                // fewer get 12 pt. The value must not be null, because its Length is read here.
                this.messageFont = this.messageText.Length > 20 ? new Font("Tahoma", 8, FontStyle.Bold) : new Font("Tahoma", 12, FontStyle.Bold);
            }
        }

        /// <summary>
        /// Out-of-range values are ignored rather than clamped. With 5 lines, setting 5 or -1
        /// leaves the current line unchanged, so the scroll buttons stop at either end.
        /// </summary>
        private int CurrentFirstLine
        {
            get
            {
                return this.currentFirstLine;
            }

            set
            {
                // Reading Lines.Count requires that a paint has already filled Lines.
                if (value < 0 || value > (this.Lines.Count - 1))
                {
                    return;
                }

                this.currentFirstLine = value;
            }
        }

        /// <summary>
        /// Joins the lines from CurrentFirstLine to the end with no separator, so drawing it
        /// rewraps the remaining text inside the target rectangle.
        /// </summary>
        public string CurrentText
        {
            get
            {
                var sb = new System.Text.StringBuilder();

                // Starts at the stored line, not at zero, so earlier lines are skipped while
                // scrolled.
                for (int i = this.CurrentFirstLine; i < this.Lines.Count; i++)
                {
                    sb.Append(this.Lines[i]);
                }

                return sb.ToString();
            }
        }

        #region Fields

        private List<string> lines;

        #endregion

        #region Properties
        /// <summary>
        /// Filled by paintControls on each paint from the current text, font and text rectangle;
        /// the setter is private.
        /// </summary>
        public List<string> Lines
        {
            get
            {
                return this.lines;
            }

            private set
            {
                this.lines = value;
            }
        }

        #endregion

        #region Fields

        private string messageTitle;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the message title.
        /// </summary>
        /// <value>The message title.</value>
        public string MessageTitle
        {
            get
            {
                return this.messageTitle;
            }

            set
            {
                this.messageTitle = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the controls on the form.
        /// </summary>
        protected override void InitializeControls()
        {
            // buttonsTop must be set before the buttons are created, because both creation methods
            // position buttons from it.
            this.buttonsTop = this.Height - this.btnHeight - this.offSet;
            this.titleFont = UIHelper.GetTitleFont(this.Width, this.Height);
            
            // Action buttons are created before the scroll buttons, and the base initialization
            // runs after both.
            this.CreateActionButtons();
            this.CreateNavigationButtons();

            // Initialize base controls
            base.InitializeControls();
        }

        private void CreateActionButtons()
        {
            // The index passed to CreateActionButton counts slots from the right edge, so the
            // buttons read Yes, No, Cancel from left to right.
            switch (this.MessageBoxMode)
            {
                case MessageBoxMode.Info:
                    // A single OK button takes the rightmost slot.
                    this.buttonOk = this.CreateActionButton("okButton", 1, this.buttonOk_Click);
                    break;
                case MessageBoxMode.Question:
                    // Yes takes the second slot from the right and No the rightmost.
                    this.buttonYes = this.CreateActionButton("yesButton", 2, this.buttonYes_Click);
                    this.buttonNo = this.CreateActionButton("noButton", 1, this.buttonNo_Click);
                    break;
                case MessageBoxMode.YesNoCancel:
                    // Three slots from the right: Cancel, then No, then Yes.
                    this.buttonYes = this.CreateActionButton("yesButton", 3, this.buttonYes_Click);
                    this.buttonNo = this.CreateActionButton("noButton", 2, this.buttonNo_Click);
                    this.buttonCancel = this.CreateActionButton("cancelButton", 1, this.buttonCancel_Click);

                    break;
            }
        }

        private void CreateNavigationButtons()
        {
            // Returns early when both scroll buttons already exist, so they are not added to the
            // control twice.
            if (this.buttonPrev != null && this.buttonNext != null)
            {
                return;
            }

            // Create Navigation buttons.
            this.buttonPrev = UIHelper.CreateButton(
                this,
                this.squareBtnWidth,
                this.squareBtnHeight,
                this.buttonsTop,
                ".bmp.back.png",
                ".bmp.back.png",
                new Point(this.offSet, this.buttonsTop));

            this.buttonPrev.Click += this.buttonPrev_Click;
            this.buttonPrev.BeforeClick += this.button_BeforeClick;

            // Placed one button width plus one offset to the right of the previous button.
            this.buttonNext = UIHelper.CreateButton(
                this,
                this.squareBtnWidth,
                this.squareBtnHeight,
                this.buttonsTop,
                ".bmp.next.png",
                ".bmp.next.png",
                new Point(this.offSet + this.btnWidth + this.offSet, this.buttonsTop));

            this.buttonNext.Click += this.buttonNext_Click;
            this.buttonNext.BeforeClick += this.button_BeforeClick;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Example with Width 240, btnWidth 60 and offSet 10: index 1 puts the left edge at 240 -
        /// 70 = 170, and index 2 puts it at 100.
        /// </summary>
        private SimpleButton CreateActionButton(string resourceKey, int index, System.EventHandler onClickHandler)
        {
            // The label comes from the localized resource under resourceKey, and UIHelper adds the
            // button to this control.
            var newButton = UIHelper.CreateButton(
                ResourceManager.Instance.GetString(resourceKey),
                this,
                this.btnWidth,
                this.btnHeight,
                this.buttonsTop,
                new Point(this.Width - (index * (this.btnWidth + this.offSet)), this.buttonsTop));

            newButton.Click += onClickHandler;
            newButton.BeforeClick += this.button_BeforeClick;

            return newButton;
        }

        private void buttonPrev_Click(object sender, System.EventArgs e)
        {
            // At the first line the setter rejects -1, so the view stays put.
            this.CurrentFirstLine--;

            // Only the text area is repainted. That area comes from the previous paint, so it is
            // empty until the first paint.
            this.Invalidate(this.textRectangle);
        }

        private void buttonNext_Click(object sender, System.EventArgs e)
        {
            this.CurrentFirstLine++;

            this.Invalidate(this.textRectangle);
        }

        private void buttonNo_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        private void buttonYes_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        protected override void DrawForeground(Norterio.Common.CustomControls.Controls.ImageBasedPaintEventArgs args)
        {
            // The message is painted before the base call, so anything the base class draws lands
            // on top of it.
            this.paintControls(args.Graphics, args.ClientRectangle);
            
            // Call base method.
            base.DrawForeground(args);
        }

        /// <summary>
        /// Layout is recomputed on every paint, so a changed message or size takes effect on the
        /// next paint.
        /// </summary>
        private void paintControls(Graphics gxOff, Rectangle bounds)
        {
            // Clear out the graphics context with the background color
            gxOff.Clear(this.BackColor);

            // Measured on one line; only the width is compared against the control width below.
            SizeF textSize = gxOff.MeasureString(this.MessageText, this.messageFont);

            var sf = new StringFormat { Alignment = StringAlignment.Center };

            var textRect = bounds;

            // Text whose unwrapped width fits the control is centered vertically above the
            // buttons. With buttonsTop 200 and a text height of 20, the text is shifted down 90.
            if (textSize.Width <= Width)
            {
                // Subtracting the text height from buttonsTop and halving it centers the block
                // between the top edge and the button row.
                textRect.Offset(0, (int)(this.buttonsTop - textSize.Height) / 2);
            }
            else if (!string.IsNullOrEmpty(this.MessageTitle))
            {
                // Wide text starts lower when a title is present, leaving room for the title drawn
                // at y 10.
                textRect.Offset(0, 50);
            } 
            else
            {
                textRect.Offset(0, 10);
            }

            // Draw the header.
            if (!string.IsNullOrEmpty(this.MessageTitle))
            {
                TextHelper.DrawText(this.MessageTitle, gxOff, 10, this.titleFont, this.Width);
            }

            // A null title measures as zero size, so the text area starts at y 20. An empty title
            // is still measured.
            var titleSize = this.MessageTitle != null ? TextHelper.MeasureStringEx(
                gxOff,
                this.MessageTitle,
                this.titleFont,
                new Rectangle(0, 10, Width, Height - 10))
                                                      : new Size(0, 0);

            // Scroll.
            this.textRectangle = new Rectangle(10, titleSize.Height + 20, Width - 20, this.buttonsTop - titleSize.Height - 30);
            // Measured wrapped height inside the text rectangle; this decides whether scrolling is
            // needed.
            var textMeasure = TextHelper.MeasureStringEx(gxOff, this.MessageText, this.messageFont, this.textRectangle);

            // Lines must be recomputed before CurrentText is read below. The stored
            // CurrentFirstLine is not rechecked against the new count.
            this.Lines = TextHelper.GetLines(this.MessageText, gxOff, this.messageFont, this.textRectangle.Size);

            if (textMeasure.Height > this.textRectangle.Height)
            {
                // Overflowing text shows the scroll buttons and is drawn from CurrentFirstLine
                // within the stored text rectangle.
                this.buttonPrev.Visible = true;
                this.buttonNext.Visible = true;
                gxOff.DrawString(this.CurrentText, this.messageFont, Brushes.White, this.textRectangle, sf);
            }
            else
            {
                // When the text fits, it is drawn in the offset full bounds instead. CurrentText
                // starts at CurrentFirstLine, so it still reflects any earlier scroll.
                this.buttonPrev.Visible = false;
                this.buttonNext.Visible = false;

                gxOff.DrawString(this.CurrentText, this.messageFont, Brushes.White, textRect, sf);
            }
        }

        #endregion
    }
}
