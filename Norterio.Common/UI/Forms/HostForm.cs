/*
 * Hosts a stack of views that fill one borderless, maximised form. Showing a view pushes it, links
 * it to the view below through ParentControl and brings it to the front. Its Closed event pops it
 * off again, and when the last view closes the form closes too. Instance lazily creates one shared
 * form under a lock, though the public constructor still lets other forms exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Norterio.Common.UI.Forms
{
	public class HostForm : DoubleBufferingForm
	{
	    private static readonly object padlock = new object();
	    private static HostForm instance;
		private readonly Stack<HostedControl> hostedControls = new Stack<HostedControl>();

		private System.ComponentModel.IContainer components;

        public HostForm()
        {
            this.InitializeComponent();
        }

		public void ShowHostedControl(HostedControl hostedControl)
		{
			this.ShowHostedControl(hostedControl, null);
		}

		public void ShowHostedControl(HostedControl hostedControl, HostedControlClosedEventHandler callback)
		{
			if (this.hostedControls.Count > 0)
			{
				hostedControl.ParentControl = this.hostedControls.Peek();
			}

			this.hostedControls.Push(hostedControl);

			// The host's handler is added before the caller's callback, so the callback runs after
			// the view has been removed and disposed, and, for the last view, after the form has
			// closed.
			hostedControl.Closed += this.hostedControl_Closed;
			
			if (callback != null)
				hostedControl.Closed += callback;

			HostedControl child = this.hostedControls.Peek();

			child.Dock = DockStyle.Fill;
			this.Controls.Add(child);

			// InitializeControls runs only after the view has been added, which is why
			// HostedControl's OnPaint draws nothing until it has run.
			child.InitializeControls();

			
			child.Focus();

			child.BringToFront();
		}
        
		/// <summary>
		/// Removes the sender from the stack, with any views above it; a second close of a view
		/// that is no longer on the stack is ignored.
		/// </summary>
		private void hostedControl_Closed(HostedControl sender, HostedControlClosedEventArgs args)
		{
			if (!this.hostedControls.Contains(sender))
				return;
			// Views above the sender are disposed without raising Closed, so their callbacks never
			// run; with A, B and C on the stack and B closing, C is disposed, A gets ChildClosed
			// for B, and then B is disposed.
			while (this.hostedControls.Peek() != sender)
				this.hostedControls.Pop().Dispose();

			this.Controls.Remove(this.hostedControls.Peek());
			this.hostedControls.Pop();
			
			if (this.hostedControls.Count > 0)
			{
				this.hostedControls.Peek().ChildClosed(sender, args);
				sender.Dispose();
				return;
			}

			sender.Dispose();

			this.Close();
		}

		#region Singleton

		public static HostForm Instance
		{
			get
			{
				lock (padlock)
				{
					if (instance == null)
					{
						instance = new HostForm();
					}
					return instance;
				}
			}
		}

		#endregion

		#region Implementation of IDisposable

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Name = "HostForm";
            this.Text = "";
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.Black;
            this.Menu = null;
            this.ResumeLayout(false);

        }
		#endregion
	}
}
