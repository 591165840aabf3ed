/*
 * Holds the colours, images and scroll-bar depth that a list control draws with. It raises
 * PropertyChanged with the property's name when a colour or image actually changes. The image
 * setters dispose the image they replace, so the theme owns every image assigned to it.
 */
using System.Drawing;

namespace Norterio.Common.UI.Themes
{
	public class ExtendedListControlTheme : System.ComponentModel.INotifyPropertyChanged
	{
	    private int scrollBarDepth = 7;
		private Color focusedItemRectangleColor = Color.Blue;
		private Color scrollBarColor = Color.DarkGray;
		private Image backgroundImage;

		private Image scrollThumbPattern;

		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		private void InvokePropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		public Color FocusedItemRectangleColor
		{
			get
			{
				return this.focusedItemRectangleColor;
			}
			set
			{
				// Assigning the current colour again returns early without raising
				// PropertyChanged.
				if (value == this.focusedItemRectangleColor)
					return;

				this.focusedItemRectangleColor = value;
				InvokePropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FocusedItemRectangleColor"));
			}
		}
	    
		public Color ScrollBarColor
		{
			get
			{
				return this.scrollBarColor;
			}
			set
			{
				if (value == this.scrollBarColor)
					return;

				this.scrollBarColor = value;
				InvokePropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScrollBarColor"));
			}
		}

		public Image BackgroundImage
		{
			get
			{
				return this.backgroundImage;
			}
			set
			{
				// Assigning the same instance returns here, before the dispose below, so
				// reassigning does not free the image in use.
				if (value == this.backgroundImage)
					return;

				if (this.backgroundImage != null)
					this.backgroundImage.Dispose();

				this.backgroundImage = value;
				InvokePropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BackgroundImage"));
			}
		}

		public Image ScrollTextureImage
		{
			get { return scrollThumbPattern; }
			set
			{
				if (value == scrollThumbPattern)
					return;

				// The old texture is disposed when replaced.
				if (this.scrollThumbPattern != null)
					this.scrollThumbPattern.Dispose();

				this.scrollThumbPattern = value;
				// The event names ScrollTextureImage, the property's name, not its field's.
				InvokePropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScrollTextureImage"));
			}
		}

		public int ScrollBarDepth
		{
			get { return scrollBarDepth; }
			// ScrollBarDepth raises no PropertyChanged, so listeners do not learn of a new depth.
			set { scrollBarDepth = value; }
		}
	}
}
