/*
 * Carries the result of a closed hosted view: its dialog result and an optional data object, which
 * stays null when the one-argument constructor is used.
 */
using System;
using System.Windows.Forms;

namespace Norterio.Common.UI.Forms
{
	public class HostedControlClosedEventArgs : EventArgs
	{
		private DialogResult dialogResult;
		private object dialogResultData;

		public HostedControlClosedEventArgs(DialogResult dialogResult)
		{
			this.DialogResult = dialogResult;
		}

		public HostedControlClosedEventArgs(DialogResult dialogResult, object dialogResultData)
		{
			this.DialogResult = dialogResult;
			this.DialogResultData = dialogResultData;
		}

		public DialogResult DialogResult
		{
			get{ return this.dialogResult; }
			set{ this.dialogResult = value; }
		}

		public object DialogResultData
		{
			get { return this.dialogResultData; }
			set { this.dialogResultData = value; }
		}
	}
}
