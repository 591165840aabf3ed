/*
 * A user control that paints through an off-screen image. OnPaint hands an
 * ImageBasedPaintEventArgs to DrawBackground and DrawForeground, and
 * DoubleBufferDrawImplementation then lays the image over BackColor and copies it to the screen. A
 * separate buffer bitmap follows the client size through Recalculate on resize, and Refresh fills
 * it with the parent's colour. BeginUpdate and EndUpdate hold back the refresh a resize would
 * make, and any Refresh in between also ends that hold.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing.Helpers;
using Norterio.Common.Drawing;

namespace Norterio.Common.UI.Forms
{
	public class DoubleBufferingControl : UserControl
	{
		#region Fields

		private Bitmap bufferBitmap;

		private System.ComponentModel.IContainer components;
		private bool doubleBufferingEnabled = false;
		private int gradientFillOffset = 0;
		private byte alpha = 255;
		private bool updating;

		private bool gradientFill;
		#endregion

		#region Constructors and Destructor
		public DoubleBufferingControl()
		{
			this.bufferBitmap = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Enable double buffering
			this.doubleBufferingEnabled = true;
		}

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
			// The base call takes the control off its parent, which refreshes it through the
			// buffer, so the buffer goes last.
			base.Dispose( disposing );
			if( disposing && this.bufferBitmap != null)
			{
				this.bufferBitmap.Dispose();
				this.bufferBitmap = null;
			}
		}

		#endregion
		
		#region Draw and Invalidate

		protected virtual void DrawBackground(ImageBasedPaintEventArgs args)
		{
			if (this.GradientFill)
				DrawingHelper.PaintGradientBackground(
					this.BackColor, args.Graphics, args.ClientRectangle, 
					this.Alpha, this.GradientFillOffset);
		}

		protected virtual void DrawForeground(ImageBasedPaintEventArgs args)
		{
		}

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
		}

		#endregion

			#region Implement Double Buffering

		protected override void OnPaint(PaintEventArgs e)
		{
			// Once a paint happens in design mode, buffering stays off for this instance, since
			// nothing sets the flag back.
			if (this.Site != null && this.Site.DesignMode == true)
			{
				this.doubleBufferingEnabled = false;
			}
			
			if (this.doubleBufferingEnabled == true)
			{
				// The args get Magenta as their key colour, but the copy in
				// DoubleBufferDrawImplementation uses its own attributes without a key.
				using(ImageBasedPaintEventArgs args = new ImageBasedPaintEventArgs(e, this.ClientRectangle, Color.Magenta))
				{
					this.DrawBackground(args);

					this.DrawForeground(args);

					DoubleBufferDrawImplementation(e, args);
				}
				return;
			}

			// Unbuffered painting skips DrawBackground and passes null, so a DrawForeground
			// override must handle null args.
			DrawForeground(null);
		}

		/// <summary>
		/// Lays the drawn image over the background colour in a local bitmap and copies that to
		/// the screen, blended with Alpha when the control is not opaque.
		/// </summary>
		protected virtual void DoubleBufferDrawImplementation(PaintEventArgs e, ImageBasedPaintEventArgs args)
		{
			using (Bitmap bmp = new Bitmap(ClientSize.Width, ClientSize.Height))
			{
				Graphics graphics = Graphics.FromImage(bmp);

				// args.Image starts fully transparent, so BackColor shows through wherever
				// DrawBackground and DrawForeground drew nothing.
				graphics.Clear(BackColor);

				ImageAttributes attributes = new ImageAttributes();
				// These attributes carry no colour key, so every pixel of args.Image, Magenta
				// included, is copied one to one from the origin.
				graphics.DrawImage(args.Image, 
					this.ClientRectangle, 
					args.ClientRectangle.Left, 
					args.ClientRectangle.Top, 
					args.ClientRectangle.Width, 
					args.ClientRectangle.Height, 
					GraphicsUnit.Pixel, attributes);

				//Draw double-buffered image
				if(this.IsOpaque)
					e.Graphics.DrawImage(bmp, 0, 0);
				else
					e.Graphics.DrawAlpha(bmp, Alpha, 0, 0);

				graphics.Dispose();
				attributes.Dispose();
			}
		}

		protected virtual void SetClipping(Graphics graphics)
		{
		    
		}

		/// <summary>
		/// Override the background drawing method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not draw the background!!!
		}
		#endregion

			#region Implement Resize and ParentChanged

		public void BeginUpdate()
		{
			updating = true;
        }

		protected override void OnResize(System.EventArgs e)
		{
			// Re-calculate the offscreen buffer bitmap
			this.Recalculate();
			
			//Redraw
			base.OnResize( e );
			// BeginUpdate holds back just this refresh, and the next Refresh or EndUpdate clears
			// the updating flag again.
			if (!updating)
				this.Refresh();

		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			// Refresh runs before the base handler raises ParentChanged, so the buffer is filled
			// with the new parent's colour first.
			this.Refresh();

			base.OnParentChanged(e);
		}
		#endregion

		#region Overrides

		private void Recalculate()
		{
			this.bufferBitmap.Dispose();
			// Math.Max keeps each side at least 1 pixel, since a Bitmap cannot have a zero side; a
			// client area of 0 by 40 gives a 1 by 40 buffer.
			bufferBitmap = new Bitmap(Math.Max(1, this.ClientSize.Width), Math.Max(1, this.ClientSize.Height));
		}

		public override void Refresh()
		{
			// The fill covers the full Width and Height, and GDI+ clips whatever falls outside the
			// buffer's client-sized bitmap.
			Graphics gr = Graphics.FromImage(this.bufferBitmap);

			if (this.Parent != null)
			{
				SolidBrush br = new SolidBrush(this.Parent.BackColor);
				gr.FillRectangle(br, 0, 0, Width, Height);
				br.Dispose();
			}

			Invalidate();

	        // Clearing the flag here means any Refresh, such as the one OnParentChanged makes,
	        // also ends a BeginUpdate.
	        updating = false;

			gr.Dispose();

			base.Refresh();
		}

		#endregion

		#region Interface

		public void EndUpdate()
		{
			this.updating = false;

			Refresh();
		}

		[DefaultValue((byte)255)]
		public byte Alpha
		{
			get
			{
				return this.alpha;
			}
			set 
			{
				value = EnsureAlphaBounds(value);

				if (this.alpha != value)
				{
					this.alpha = value;
					// Changing Alpha only invalidates; the new value takes effect in the next
					// paint's DrawAlpha call.
					Invalidate();
				}
			}
		}

		public bool IsOpaque
		{
			get { return alpha == 255; }
		}

		public bool IsAlpha
		{
			get { return alpha < 255; }
		}
	    
		[DefaultValue(0)]
		public int GradientFillOffset
		{
			get 
			{ 
				return this.gradientFillOffset; 
			}
			set
			{
				if (this.gradientFillOffset != value)
				{
					this.gradientFillOffset = value;
					Invalidate();
				}
			}
		}

		public bool GradientFill
		{
			get { return this.gradientFill; }
			// GradientFill does not invalidate, so a change shows only at the next paint.
			set { gradientFill = value; }
		}

		#endregion

			#region Private Methods

		private static byte EnsureAlphaBounds(byte value)
		{
			if (value < 0)
				return 0;

			if (value > 255)
				return 255;

			return value;
		}

		#endregion
	}
}
