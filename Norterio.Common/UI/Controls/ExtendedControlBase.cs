/*
 * Base for controls that paint through an off-screen image. OnPaint creates an
 * ImageBasedPaintEventArgs sized to the client area and keyed to TransparencyColor, and lets
 * DrawBackground add a gradient when GradientFill is set. It then calls the derived
 * DrawForeground, and DoubleBufferDrawImplementation copies the result to the screen. The image,
 * stretch, margin and transparency setters repaint at once through hooks that derived classes can
 * mostly override, while Alpha and GradientFillOffset only invalidate.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Norterio.Common.CustomControls.Controls;
using Norterio.Common.Drawing;
using Norterio.Common.Drawing.Helpers;

namespace Norterio.Common.UI.Controls
{
    public abstract class ExtendedControlBase : Control
    {
	    private Color transparencyColor = Color.Transparent;
		private Image imagePressed;
		private Image imageSelected;
		private Image image;
		private Margin imageMargins;
		private byte alpha = 255;
		private int gradientFillOffset;
		private bool stretchHorizontally = true;
		private bool stretchVertically = true;
	    private bool gradientFill;

	    protected ExtendedControlBase()
		{
			// Initialize is virtual and runs inside this constructor, so an override sees the
			// derived class's field initializers but nothing its constructor body sets.
			Initialize();
		}

		public Image ImagePressed
		{
			get { return imagePressed; }
			set
			{
				if (imagePressed != value)
				{
					imagePressed = value;
					OnImagePressedChanged();
				}
			}
		}

		public Image ImageSelected
		{
			get {return imageSelected;}
			set
			{
				if (imageSelected != value)
				{
					imageSelected = value;
					OnSelectedTemplateChanged();
				}
			}
		}

		[DefaultValue(true)]
		public bool StretchHorizontally
		{
			get { return stretchHorizontally; }
			set
			{
				if (stretchHorizontally != value)
				{
					stretchHorizontally = value;
					OnStretchHorizontallyChanged();
				}
			}
		}

		[DefaultValue(true)]
		public bool StretchVertically
		{
			get { return stretchVertically; }
			set
			{
				if (stretchVertically != value)
				{
					stretchVertically = value;
					OnStretchVerticallyChanged();
				}
			}
		}

		public Image Image
		{
			get { return image; }
			set
			{
				if (image != value)
				{
					image = value;
					OnImageChanged();
				}
			}
		}

		public Margin ImageMargins
		{
			get { return imageMargins; }
			set
			{
				// Unlike the other setters there is no equality check, so assigning the same
				// margins still refreshes.
				imageMargins = value;
				OnMarginsChanged();
			}
		}

        public Color TransparencyColor
        {
			get { return transparencyColor; }
			set
			{
				if (transparencyColor != value)
				{
					transparencyColor = value;
					OnTransparencyKeyChanged();
				}
			}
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

				// Only a real change invalidates; Invalidate queues a paint instead of painting at
				// once, as the Refresh-based setters do.
				if (this.alpha != value)
				{
					this.alpha = value;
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
			get { return this.gradientFillOffset; }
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
			get{return gradientFill;}
			// GradientFill does not repaint, so a new value shows only at the next paint.
			set{gradientFill = value;}
		}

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

		protected virtual void DrawBackground(ImageBasedPaintEventArgs args)
		{
            if (GradientFill)
                DrawingHelper.PaintGradientBackground(this.BackColor, args.Graphics, args.ClientRectangle, Alpha, GradientFillOffset);
		}

		protected virtual void Initialize()
		{}

		protected abstract void DrawForeground(ImageBasedPaintEventArgs args);

		protected override void OnPaint(PaintEventArgs e)
		{
			// The args are disposed when each paint ends, freeing the image that DrawForeground
			// drew into.
			using (ImageBasedPaintEventArgs args = new ImageBasedPaintEventArgs(e, ClientRectangle, TransparencyColor))
			{
				this.DrawBackground(args);

				this.DrawForeground(args);

				// DrawBackground and DrawForeground must run first, since this step reads
				// args.Image as the finished picture.
				DoubleBufferDrawImplementation(e, args);

			}
		}

		protected virtual void DoubleBufferDrawImplementation(PaintEventArgs e, ImageBasedPaintEventArgs args)
		{
			using (Bitmap bmp = new Bitmap(ClientSize.Width, ClientSize.Height))
			{
				Graphics graphics = Graphics.FromImage(bmp);

				// With the default Color.Transparent the cleared bitmap has zero alpha, so pixels
				// left uncovered keep whatever the screen already shows.
				graphics.Clear(this.TransparencyColor);
	            
				ImageAttributes attributes = new ImageAttributes();
				attributes.SetColorKey(this.TransparencyColor, this.TransparencyColor);

				// Control.ClientRectangle starts at the origin, as does args.ClientRectangle, so
				// this copies the image pixel for pixel and skips pixels of exactly
				// TransparencyColor.
				graphics.DrawImage(args.Image, 
					this.ClientRectangle, 
					args.ClientRectangle.Left, 
					args.ClientRectangle.Top, 
					args.ClientRectangle.Width, 
					args.ClientRectangle.Height, 
					GraphicsUnit.Pixel, attributes);

				//Draw double-buffered image
				e.Graphics.DrawImage(bmp, 0, 0);
				graphics.Dispose();
				attributes.Dispose();
			}
		}

		/// <summary>
		/// Override the background drawing method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not draw the background!!!
		}

	    protected virtual void OnImagePressedChanged()
	    {
	        // Refresh invalidates and repaints at once rather than waiting for the next paint
	        // message.
	        Refresh();
	    }

	    protected virtual void OnSelectedTemplateChanged()
	    {
	        Refresh();
	    }

		protected virtual void OnStretchHorizontallyChanged()
	    {
	        Refresh();
	    }

		protected virtual void OnStretchVerticallyChanged()
	    {
	        Refresh();
	    }

		protected virtual void OnImageChanged()
		{
			Refresh();
		}

		protected virtual void OnMarginsChanged()
		{
			Refresh();
		}

		/// <summary>
		/// Unlike the other change hooks this one is private, so derived classes cannot change what
		/// a new transparency key does.
		/// </summary>
		private void OnTransparencyKeyChanged()
		{
			Refresh();
		}
    }
}
