/*
 * Collects one line of text from the user in a control hosted by a HostForm, with a text box and
 * OK and Cancel buttons under a heading drawn in the foreground. The constructor runs
 * InitializeComponent, which sets size and font and creates the soft input panel, and
 * InitializeControls then lays out and wires the text box and buttons. Focus on the text box turns
 * the input panel on, and losing focus turns it off. OK stores the typed text in DialogResultData
 * before setting DialogResult to OK, while Cancel sets only DialogResult.
 */
namespace Norterio.RushHour
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Norterio.Common.CustomControls.Controls;
    using Norterio.Common.Drawing.Helpers;
    using Norterio.Common.Localization;
    using Norterio.Common.UI.Controls;
    using Norterio.Common.UI.Forms;
    using Norterio.Common.UI.Helpers;

    using Microsoft.WindowsCE.Forms;

    /// <summary>
    ///     The input message box form.
    /// </summary>
    public class InputMessageBoxForm : BaseControl
    {
        #region Fields

        private IContainer components;

        /// <summary>
        /// Created in InitializeComponent, so the focus handlers rely on the constructor having run
        /// before they touch it.
        /// </summary>
        protected InputPanel inputPanel;
        private System.Drawing.Rectangle formRectangle;

        #endregion

        #region Methods

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not from a finalizer,
            // and only if it was created.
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
            // InputMessageBoxForm
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.inputPanel = new InputPanel();
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 294);
            this.Name = "InputMessageBoxForm";
            this.Font = new Font(FontFamily.GenericSansSerif, 10F, FontStyle.Regular);
            this.ResumeLayout(false);
        }

        #endregion

        private TextBox textBox = new TextBox();

        private SimpleButton okButton;

        private SimpleButton cancelButton;

        /// <summary>
        ///     Initializes a new instance of the InputMessageBoxForm class.
        /// </summary>
        public InputMessageBoxForm(HostForm host)
            : base(host)
        {
            this.InitializeComponent();
        }

        #region Fields

        private string title;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the title.
        /// </summary>
        /// <value> The title. </value>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Initializes the controls on the form.
        /// </summary>
        protected override void InitializeControls()
        {
            int screenWidth = Screen.PrimaryScreen.Bounds.Width;
            int btnWidth = SizeHelper.GetSimpleButtonWidth(this);
            int btnHeight = SizeHelper.GetSimpleButtonHeight(this);
            // Margin in pixels; for example, a 240-pixel-wide screen gives a 200-pixel text box
            // placed 20 right of and 60 below the rectangle's top-left corner.
            int offset = 20;
            
            // 
            // Text box
            //
            this.textBox.Text = "";
            this.textBox.Width = screenWidth - (offset * 2);
            this.textBox.Location = new Point(this.formRectangle.Left + offset, this.formRectangle.Top + (3 * offset));
            this.textBox.LostFocus += this.TextBoxLostFocus;
            this.textBox.GotFocus += this.TextBoxGotFocus;
            this.Controls.Add(this.textBox);

            // The box starts at Top + 60, so adding its height plus 80 puts the buttons 20 pixels
            // below its bottom edge.
            int buttonTop = this.formRectangle.Top + this.textBox.Height + (4 * offset);

            // 
            // buttonOk
            // 
            this.okButton = UIHelper.CreateButton(ResourceManager.Instance.GetString("okButton"), this, btnWidth, btnHeight, this.Bottom - btnHeight - offset, new Point(this.Right - (2 * (btnWidth + offset)), buttonTop));
            this.okButton.Click += this.okButton_Click;

            // 
            // buttonCancel
            // 
            this.cancelButton = UIHelper.CreateButton(ResourceManager.Instance.GetString("cancelButton"), this, btnWidth, btnHeight, this.Bottom - btnHeight - offset, new Point(this.Right - (btnWidth + offset), buttonTop));
            this.cancelButton.Click += this.cancelButton_Click;

            // Initialize base controls
            base.InitializeControls();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Called directly because the text box may still have focus as the dialog closes, and
            // the input panel must be hidden anyway.
            this.TextBoxLostFocus(null, null);
            this.DialogResult = DialogResult.Cancel;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.TextBoxLostFocus(null, null);
            // The text is stored before DialogResult is set, so it is already in place when the
            // result is acted on.
            this.DialogResultData = this.textBox.Text;
            this.DialogResult = DialogResult.OK;
        }

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            // The heading is drawn before the base foreground, so anything the base draws lands on
            // top of it.
            TextHelper.DrawText(ResourceManager.Instance.GetString("newGameTitle"), args.Graphics, this.offSet, this.wordFont, this.Width);
            base.DrawForeground(args);
        }

        private void TextBoxGotFocus(object sender, System.EventArgs e)
        {
            this.inputPanel.Enabled = true;
        }

        private void TextBoxLostFocus(object sender, System.EventArgs e)
        {
            this.inputPanel.Enabled = false;
        }
        #endregion
    }
}
