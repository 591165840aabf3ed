/*
 * A view shown inside a HostForm. The Show methods push it onto the host's stack, ShowAnimated
 * then slides it in by animating Top, and Close or a DialogResult assignment raises Closed so the
 * host pops it. The host calls InitializeControls after adding the view, and ChildClosed when a
 * view shown above it closes. Painting waits until InitializeControls has run, and a single
 * Animation object is made on first use and reused for every slide.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norterio.Common.Drawing.Animation;

namespace Norterio.Common.UI.Forms
{
	public class HostedControl : DoubleBufferingControl
	{
		#region Event Handling

		public event HostedControlClosedEventHandler Closed;

		private void InvokeClosed(HostedControlClosedEventArgs args)
		{
			HostedControlClosedEventHandler handler = this.Closed;
			if (handler != null)
				handler(this, args);
		}

		#endregion

		protected readonly HostForm host;

		private HostedControl parentControl;

		protected bool controlsInitialized;

		#region Constructors

		public HostedControl(HostForm host)
		{
			this.host = host;
			// The view starts at the host's full size; host.Width is read here, so a null host
			// throws.
			this.ClientSize = new Size(host.Width, host.Height);
			this.Dock = DockStyle.Fill;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		protected HostForm Host
		{
			get { return this.host; }
		}

        #region Show methods

		public void ShowDialog()
		{
			this.host.ShowHostedControl(this);
		}
        /// <summary>
        /// The sender and EventArgs signature lets this method be attached directly as an event
        /// handler.
        /// </summary>
        public void Show(object sender, EventArgs e)
        {
            this.host.ShowHostedControl(this);
        }

		public void ShowDialog(HostedControlClosedEventHandler callback)
		{
			this.host.ShowHostedControl(this, callback);
		}


		#endregion


		#region Animation
		public void ShowAnimated(AnimateDirection direction)
		{
			this.ShowAnimated(direction, null);
		}

		private void StopTopAnimation()
		{
			if (this.animation != null)
			{
				this.animation.Stop();
			}
		}

		public void ShowAnimated(AnimateDirection animateDirection, HostedControlClosedEventHandler callback)
		{
			this.host.ShowHostedControl(this, callback);
			
			// Setting Anchor also clears Dock, so layout does not snap the view back while it slides.
			this.Anchor = AnchorStyles.None;
			this.Visible = false;

			// The height is read after the host has added and docked the view, and it is the slide
			// distance for Up.
			int height = this.ClientRectangle.Height;

			Rectangle startBounds = this.GetShowStartBounds(animateDirection);

			this.Location = startBounds.Location;
			this.Width = startBounds.Width;
			this.Height = startBounds.Height;
			this.Visible = true;

			// Up and Down slide the view to the top; Left and Right put it in place at once.
			switch (animateDirection)
			{
				case AnimateDirection.Up:
					// For Up the view starts at Top = height and slides to height minus its outer
					// height; when client and outer heights match, a 294-pixel view goes from 294
					// to 0.
					this.AnimateTop(height - this.Bounds.Height, Animation.DefaultDuration, false);
					break;
				case AnimateDirection.Down:
					this.AnimateTop(0, Animation.DefaultDuration, false);
					break;
				case AnimateDirection.Left:
				case AnimateDirection.Right:
					// Left and Right start off-screen but jump straight to Left = 0, so no
					// sideways slide happens.
					this.Left = 0;
					break;
			}

			this.Focus();
		}

		public void AnimateTop(int targetTop, int duration, bool wait)
		{
			// A running slide is stopped first, so even when the early return below is taken the
			// view halts where it is.
			StopTopAnimation();
			
			if (targetTop == this.Top)
			{
				return;
			}

			this.Visible = true;
			
			this.animation = this.EnsureTopAnimation();

			this.animation.Duration = duration;
			this.animation.StartValue = this.Top;
			this.animation.EndValue = targetTop;

			if (wait)
			{
				this.animation.StartModal();
			}
			else
			{
				this.animation.Start();
			}
		}

		private Animation EnsureTopAnimation()
		{
			if (this.animation == null)
			{
				this.animation = new Animation();
				this.animation.Mode = AnimationMode.Viscous;
				this.animation.Acceleration = 0.05f;
				this.animation.Step += this.animation_Step;
			}

			return this.animation;
		}

		private Rectangle GetShowStartBounds(AnimateDirection transition)
		{
			Rectangle clientRectangle = this.ClientRectangle;
			int height = clientRectangle.Height;
			int width = clientRectangle.Width;

			switch (transition)
			{
				case AnimateDirection.Up:
					return new Rectangle(0, height, width, this.Height);
				case AnimateDirection.Down:
					return new Rectangle(0, -this.Height, width, this.Height);
				case AnimateDirection.Left:
					return new Rectangle(-this.Width, 0, this.Width, height);
				case AnimateDirection.Right:
					return new Rectangle(width, 0, this.Width, height);
				default:
					// An unknown direction keeps the current bounds, so the view does not move
					// before the slide.
					return this.Bounds;
			}
		}

		#region Animation Event Handlers implementation
		
		private void animation_Step(object sender, AnimationEventArgs e)
		{
			AnchorStyles anchor = this.Anchor;
			try
			{
				this.Top = e.Value;
			} 
			finally
			{
				// The anchor read before the move is written back even if setting Top throws.
				this.Anchor = anchor;
			}
		}

		#endregion
		#endregion

		#region Close implementation
		public void Close()
		{
			// Close carries DialogResult.None and no data.
			this.InvokeClosed(new HostedControlClosedEventArgs(DialogResult.None));
		}

		/// <summary>
		/// The host calls this on the view that becomes the top after childControl has been
		/// removed, and before childControl is disposed.
		/// </summary>
		public virtual void ChildClosed(HostedControl childControl, HostedControlClosedEventArgs args)
		{}

		#endregion

		#region Protected Methods

		protected internal virtual void InitializeControls()
		{
			// Overrides must call this base method, since OnPaint draws nothing until this flag is
			// set.
			this.controlsInitialized = true;
		}

		/// <summary>
		/// The host adds a view before it calls InitializeControls, and adding it already paints:
		/// nothing is drawn until the view's controls exist.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.controlsInitialized)
				base.OnPaint(e);
		}

		#endregion

		#region Generic Public Properties

		private DialogResult dialogResult;

		public DialogResult DialogResult
		{
			get { return this.dialogResult; }
			set
			{
				// Every assignment raises Closed, even with an unchanged value; set
				// DialogResultData first, because the event args take its value at this moment.
				this.dialogResult = value;

				InvokeClosed(new HostedControlClosedEventArgs(this.dialogResult, DialogResultData));
			}
		}

		private object dialogResultData;

		public object DialogResultData
		{
			get { return dialogResultData; }
			set { dialogResultData = value; }
		}

		public HostedControl ParentControl
		{
			get { return this.parentControl; }
			set
			{
				this.parentControl = value;
			}
		}

		#endregion

		private Animation animation;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
		}

		#endregion
	}
}
