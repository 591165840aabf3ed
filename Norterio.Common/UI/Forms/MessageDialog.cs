/*
 * A hosted message dialog. It shows centered text on a semi-transparent black gradient band 120
 * pixels high, placed at mid-height of the host. It has an OK button and an optional Cancel
 * button, and each sets DialogResult. The static Show builds the dialog, applies a non-empty back
 * color and calls ShowDialog with the callback. Only after that does Show set the button text and
 * the message and hide the second button. Both buttons exist only after InitializeControls runs,
 * so code that touches them depends on that call having happened. Each paint also resizes button1
 * to fit its text.
 */
using System;
using System.Windows.Forms;

using Norterio.Common.UI.Helpers;
using Norterio.Common.UI.Controls;
using Norterio.Common.Drawing;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Drawing.Caches;
using System.Drawing;
using Norterio.Common.CustomControls.Controls;

namespace Norterio.Common.UI.Forms
{
    public class MessageDialog : HostedControl
    {
        #region [----- Fields -----]
        
        /// <summary>
        /// This button is initialized as OK button
        /// </summary>
        SimpleButton button1;
        /// <summary>
        /// Starts as "Cancel" and follows Button2Visible, which is false unless set.
        /// </summary>
        SimpleButton button2;
        /// <summary>
        /// Kept apart from button2 so that a value set before the buttons exist is applied at
        /// creation.
        /// </summary>
        bool button2Visible;
        string message;

        #endregion // [----- Fields -----]

        public MessageDialog(HostForm host) : base(host)
        {
            
        }

        #region [----- Properties -----]

        public bool Button2Visible
        {
	        get { return button2Visible; }
	        set 
            {
                button2Visible = value;
                // button2 is null until InitializeControls runs. Without this guard, setting the
                // property early would throw.
                if (controlsInitialized)
                {
                    button2.Visible = value;
                    LayoutButtons();
                }
            }
        }

        #endregion // [----- Properties -----]

        protected internal override void InitializeControls()
        {
            Dock = DockStyle.None;
            // Setting Height here raises a resize before the buttons exist, which is why OnResize
            // checks controlsInitialized.
            Height = 120;
            // Centers the band vertically. Example: a host 320 high gives y = 160 - 60 = 100.
            Location = new Point(0, host.Height/2 - Height/2);
            BackColor = Color.Black;
            ForeColor = Color.White;
            GradientFillOffset = 24;
            Alpha = 200;
            GradientFill = true;
            
            #region // ------------ Initialize font
            // Height is 120 by this point, so the first branch applies and the font size is 7.
            Font = new Font("Tahoma", Height <= 240 ? 7 : Height <= 320 ? 8 : 8, FontStyle.Regular);
            #endregion // // ------------ Initialize font

            #region // ------------ Initialize buttons

            button1 = new SimpleButton();
            button1.Text = "OK";
            button1.Width = SizeHelper.GetSimpleButtonWidth(this.host);
            button1.Height = SizeHelper.GetSimpleButtonHeight(this.host);
            button1.ForeColor = Color.White;
            button1.Click += new EventHandler(okButton_Click);

            button2 = new SimpleButton();
            button2.Text = "Cancel";
            button2.Width = SizeHelper.GetSimpleButtonWidth(this.host);
            button2.Height = SizeHelper.GetSimpleButtonHeight(this.host);
            button2.ForeColor = Color.White;
            button2.Click += new EventHandler(cancelButton_Click);
            // Applies any visibility chosen before initialization. The default false leaves only
            // OK shown.
            button2.Visible = Button2Visible;

            Controls.Add(button1);
            Controls.Add(button2);

            // Buttons are placed from the current Width and Height; OnResize repeats this later.
            LayoutButtons();
	        #endregion // // ------------ Initialize buttons

            // Called after the child buttons are added and the band's style is set.
            base.InitializeControls();
        }

        void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Spaces visible buttons at equal fractions of the width, both 10 pixels above the bottom
        /// edge. Example: Width 240 with two visible buttons 60 wide gives button1 at x = 240/3 -
        /// 30 = 50 and button2 at x = 2 * 240/3 - 30 = 130.
        /// </summary>
        void LayoutButtons()
        {
            int numVisibleButtons = 0;
            if (button1.Visible)
                numVisibleButtons++;
            if (button2.Visible)
                numVisibleButtons++;

            // With only button1 visible the divisor is 2, which centers it. Example: Width 240 and
            // button width 60 give x = 120 - 30 = 90.
            button1.Location = new Point(this.Width / (numVisibleButtons + 1) - button1.Width / 2, this.Height - button1.Height - 10);
            button2.Location = new Point(this.Width * 2 / (numVisibleButtons + 1) - button2.Width / 2, this.Height - button2.Height - 10);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Skips layout for resizes that happen before the buttons are created.
            if (controlsInitialized)
                LayoutButtons();
        }

        #region // ------------ Public interface

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
        /// <summary>
        /// Private, so callers can set the first button's label only through Show.
        /// </summary>
        private string Button1Text
        {
            get { return button1.Text; }
            set { button1.Text = value; }
        }
        public static void Show(HostForm host, string message,
            string button1Text, HostedControlClosedEventHandler callback)
        {
            // Color.Empty means the black background set in InitializeControls is kept.
            Show(host, message, button1Text, Color.Empty, callback);
        }
        public static void Show(HostForm host, string message, 
            string button1Text, Color backColor, HostedControlClosedEventHandler callback)
        {
            MessageDialog dialog = new MessageDialog(host);
            if (!backColor.IsEmpty)
            {
                dialog.BackColor = backColor;
            }
            // The setters after this call write straight to button1 and button2. They rely on
            // ShowDialog having created the buttons.
            dialog.ShowDialog(callback);
            dialog.Button1Text = button1Text;
            dialog.Message = message;
            // Hides Cancel and relays the buttons out, so OK is centered alone.
            dialog.Button2Visible = false;
        }
        #endregion // // ------------ Public interface

        #region // ------------ Event handling

        protected override void DrawForeground(ImageBasedPaintEventArgs args)
        {
            base.DrawForeground(args);
            // The message is centered over the whole client rectangle, including the strip behind
            // the buttons.
            PaintText(args, message);
            SizeF textSize = args.Graphics.MeasureString(button1.Text, button1.Font);
            // Example: a text width of 15.3 rounds up to 16, plus 20, giving 36. This width change
            // does not move the button's left edge.
            button1.Width = (int)Math.Ceiling(textSize.Width) + 20;
        }

        protected void PaintText(ImageBasedPaintEventArgs e, string text)
        {
            Graphics graphics = e.Graphics;
            Rectangle rectangle = e.ClientRectangle;
            // Skips drawing when the area has no width or height.
            if (rectangle.Height > 0 && rectangle.Width > 0)
            {
                DrawingHelper.DrawCenteredText(ForeColor, text, Font, rectangle, graphics);
            }
        }

        #endregion // // ------------ Event handling
    }

    #region [----- Delegates declarations -----]

    /// <summary>
    /// Passes the closed hosted control and the close arguments to the callback given to
    /// ShowDialog.
    /// </summary>
    public delegate void HostedControlClosedEventHandler(
        HostedControl sender, HostedControlClosedEventArgs args);

    #endregion // [----- Delegates declarations -----]
}
