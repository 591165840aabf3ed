/*
 * A form that paints off-screen. Each paint copies the buffer bitmap, clears the copy to
 * BackColor, lets the derived Draw fill it, and draws it to the screen, blended with Alpha when
 * the form is not opaque. On resize the buffer follows the client size, and Refresh fills it with
 * the parent's colour. BeginUpdate and EndUpdate hold back the refresh a resize would make, and
 * any Refresh clears that hold.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norterio.Common.Drawing;
using Norterio.Common.Drawing.Helpers;

namespace Norterio.Common.UI.Forms
{
	public class DoubleBufferingForm : Form
	{
		#region Fields

		private Bitmap bufferBitmap;

		private bool doubleBufferingEnabled = false;
		private int gradientFillOffset = 0;
		private byte alpha = 255;
		private bool updating;
		
		#endregion

		#region Constructors and Destructor
        public DoubleBufferingForm()
		{
			// The first buffer takes the whole form size, while Recalculate later sizes it to the
			// client area only.
			this.bufferBitmap = new Bitmap(this.Width, this.Height);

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
			if( disposing && this.bufferBitmap != null)
			{
				this.bufferBitmap.Dispose();
				this.bufferBitmap = null;
			}
			base.Dispose( disposing );
		}

		#endregion
		
		#region Draw and Invalidate

		protected virtual void Draw(Graphics graphics, Rectangle bounds)
		{
		}

		private void InitializeComponent()
		{
            this.AutoScaleMode = AutoScaleMode.Dpi;
		}

		#endregion

			#region Implement Double Buffering

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.Site != null && this.Site.DesignMode == true)
			{
				this.doubleBufferingEnabled = false;
			}
			
			if (this.doubleBufferingEnabled == true)
			{
				// The copy has the buffer's size, so after a resize the drawing surface matches
				// the client area; OnPaint itself never draws into the buffer.
				Bitmap bmp = new Bitmap(this.bufferBitmap);

				Graphics graphics = Graphics.FromImage(bmp);
				graphics.Clear(this.BackColor);

				// Draw gets the clip rectangle as its bounds, which may be only the invalidated
				// part of the form, while the bitmap covers the whole buffer.
				this.Draw(graphics, e.ClipRectangle);

				//Draw double-buffered image
				if(this.IsOpaque)
					e.Graphics.DrawImage(bmp, 0, 0);
				else
					e.Graphics.DrawAlpha(bmp, Alpha, 0, 0);
				
				bmp.Dispose();
				graphics.Dispose();
				return;
			}

			// In design mode Draw paints straight onto the screen's Graphics with the same clip
			// bounds.
			Draw(e.Graphics, e.ClipRectangle);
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
			// BeginUpdate holds back just this refresh until the next Refresh or EndUpdate clears
			// the flag.
			if (!updating)
				this.Refresh();

		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			this.Refresh();

			base.OnParentChanged(e);
		}
		#endregion

		#region Overrides

		private void Recalculate()
		{
			this.bufferBitmap.Dispose();
			// Each side is at least 1 pixel, since a Bitmap cannot have a zero side.
			bufferBitmap = new Bitmap(System.Math.Max(1, this.ClientSize.Width), System.Math.Max(1, this.ClientSize.Height));
		}

		public override void Refresh()
		{
			Graphics gr = Graphics.FromImage(this.bufferBitmap);

			// A top-level form has no Parent, so the fill only happens when the form sits inside
			// another control.
			if (this.Parent != null)
			{
				SolidBrush br = new SolidBrush(this.Parent.BackColor);
				gr.FillRectangle(br, 0, 0, Width, Height);
				br.Dispose();
			}

			Invalidate();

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
