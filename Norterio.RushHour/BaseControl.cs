/*
 * Base for the game's hosted screens. On construction and on every resize it recomputes button
 * dimensions, fonts and a margin from the control's current size, and subclasses read these
 * protected fields when they lay out. It also attaches a gesture handler whose events go to an
 * empty virtual method that subclasses can override. A shared handler plays the click sound.
 */
using System;
using System.Drawing;
using Norterio.Common.UI.Forms;
using Microsoft.WindowsCE.Forms;
using Norterio.Common.Drawing.Gestures;
using System.Windows.Forms;
using Norterio.Common.UI.Helpers;

namespace Norterio.RushHour
{
	public class BaseControl : HostedControl, ISupportsGestures
	{
		/// <summary>
		/// Edge margin in pixels: 10 when Height is at most 240, 12 up to 320, and 15 above that.
		/// </summary>
		protected int offSet;
		protected int btnWidth;
		protected int btnHeight;
		protected int squareBtnWidth;
		protected int squareBtnHeight;
		protected int MaxLen;
		protected int MinLen;
		protected Font titleFont;
		protected Font wordFont;
		protected GestureHandler gestureHandler;

		private System.ComponentModel.IContainer components = null;

		public BaseControl(HostForm host) : base(host)
		{
			// Sizes are computed before InitializeComponent, from whatever size the control has
			// after the base constructor; OnResize recomputes them later.
			CalculateSizes();

			gestureHandler = new GestureHandler(this);
			gestureHandler.Gesture += gestureHandler_Gesture;

			InitializeComponent();
		}

		private void CalculateSizes()
		{
			BackColor = Color.Black;

			btnWidth = SizeHelper.GetSimpleButtonWidth(this);
			btnHeight = SizeHelper.GetSimpleButtonHeight(this);
			squareBtnWidth = SizeHelper.GetSquareButtonDimension(this);
			squareBtnHeight = SizeHelper.GetSquareButtonDimension(this);
			MaxLen = SizeHelper.GetMaxLength(this);
			MinLen = SizeHelper.GetMinLength(this);

			// Gives 7 point when Height is at most 240 and 8 point otherwise.
			wordFont = new Font("Tahoma", Height <= 240 ? 7 : Height <= 320 ? 8 : 8, FontStyle.Regular);

			titleFont = UIHelper.GetTitleFont(Width, Height);

			Font = wordFont;

			offSet = Height <= 240 ? 10 : Height <= 320 ? 12 : 15;
		}

		protected override void OnResize(EventArgs e)
		{
			// Recomputed before base.OnResize, so Resize event handlers raised by the base call
			// already see the new values.
			CalculateSizes();

			base.OnResize(e);
		}

		protected virtual void gestureHandler_Gesture(object sender, GestureEventArgs args)
		{
		}

		/// <summary>
		/// Subclasses attach this to menu BeforeClick events, so the sound plays before the click
		/// is handled.
		/// </summary>
		protected void button_BeforeClick(object sender, EventArgs e)
		{
			UIHelper.PlayClick();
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
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}
	}
}
