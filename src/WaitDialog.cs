using System;
using System.Drawing;
using System.Windows.Forms;

namespace Whiteboard
{
	/// <summary>
	/// Shown over the locked whiteboard while the host receives data: the message, the number of bytes
	/// on the way and a button that raises Cancel.
	/// </summary>
	public class WaitDialog : System.Windows.Forms.Form
	{
		public event CancelHandler Cancel;

		private Label labelMessage;
		private Label labelSize;
		private Button buttonCancel;

		public WaitDialog(string message, string buttonText, int size)
		{
			labelMessage = new Label();
			labelMessage.Location = new Point(12, 12);
			labelMessage.Size = new Size(216, 20);
			labelMessage.Text = message;

			labelSize = new Label();
			labelSize.Location = new Point(12, 36);
			labelSize.Size = new Size(216, 20);
			labelSize.Text = size.ToString("N0") + " bytes";

			buttonCancel = new Button();
			buttonCancel.Location = new Point(78, 64);
			buttonCancel.Size = new Size(84, 24);
			buttonCancel.Text = buttonText;
			buttonCancel.Click += new EventHandler(this.buttonCancel_Click);

			this.ClientSize = new Size(240, 100);
			this.Controls.Add(labelMessage);
			this.Controls.Add(labelSize);
			this.Controls.Add(buttonCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = message;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// The owner cannot close while it is disabled under this modal dialog: Cancel comes once the dialog is gone
			Close();
			if(Cancel != null)
			{
				(Owner != null ? (Control)Owner : this).BeginInvoke(Cancel);
			}
		}
	}
}
