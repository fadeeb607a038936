using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DrawControl;
using NUnit.Framework;

namespace Whiteboard.Tests
{
	/// <summary>Opens whiteboards as the host stand-in joins them and reaches into them the way their own handlers do.</summary>
	public abstract class WhiteboardFixture
	{
		protected FrmMain form;
		protected Canvas canvas;

		[SetUp]
		public void OpenWhiteboard()
		{
			form = Open("Tester");
			canvas = (Canvas)Get(form, "canvas");
		}

		[TearDown]
		public void CloseWhiteboard()
		{
			if(form.IsDisposed == false)
			{
				form.Close();
			}
		}

		protected static FrmMain Open(string name)
		{
			// Joined as the host joins it, with nowhere to send to, as when it runs alone
			FrmMain whiteboard = WhiteboardHost.Join(name);
			whiteboard.ClientSendObjectEvent += delegate {};
			whiteboard.ClientSendDataEvent += delegate {};
			whiteboard.Show();
			Application.DoEvents();
			return whiteboard;
		}

		private static readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "whiteboard-tests-" + Guid.NewGuid().ToString("N"))).FullName;

		/// <summary>A new file name in a folder of the tests' own, which keeps the file dialogs' listing short.</summary>
		protected static string TempFile(string ending)
		{
			return Path.Combine(folder, Guid.NewGuid().ToString("N") + ending);
		}

		protected static object Get(object target, string name)
		{
			for(Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if(field != null)
				{
					return field.GetValue(target);
				}
			}
			throw new MissingFieldException(name);
		}

		protected static object Call(object target, string name, params object[] args)
		{
			foreach(MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
			{
				if(method.Name == name && method.GetParameters().Length == args.Length)
				{
					return method.Invoke(target, args);
				}
			}
			throw new MissingMethodException(name);
		}

		/// <summary>Clicks a menu item or tool button the way the user does: through its handler in FrmMain.</summary>
		protected void Click(string handler, object sender)
		{
			Call(form, handler, sender, EventArgs.Empty);
		}

		protected void Tool(string button)
		{
			ToolBarButton tool = (ToolBarButton)Get(form, button);
			Call(form, "toolBar1_ButtonClick", tool, new ToolBarButtonClickEventArgs(tool));
		}

		protected void Mouse(string what, MouseButtons button, int x, int y)
		{
			Call(canvas, what, new MouseEventArgs(button, 1, x, y, 0));
		}

		protected void Drag(int x1, int y1, int x2, int y2)
		{
			Mouse("OnMouseDown", MouseButtons.Left, x1, y1);
			Mouse("OnMouseMove", MouseButtons.Left, (x1 + x2) / 2, (y1 + y2) / 2);
			Mouse("OnMouseMove", MouseButtons.Left, x2, y2);
			Mouse("OnMouseUp", MouseButtons.Left, x2, y2);
		}

		/// <summary>Adds a text graph at textX, y and a pointer at 200, y through their tools, then a picture at 300, y.</summary>
		protected void TextPointerAndPicture(int textX, int y)
		{
			Tool("tbText");
			Mouse("OnMouseDown", MouseButtons.Left, textX, y);
			((TextBox)Get(canvas, "textBox")).Text = "note";
			Tool("tbPointer");
			Mouse("OnMouseDown", MouseButtons.Left, 200, y);
			canvas.SetPictureImage(new Bitmap(20, 20), 300, y);
		}

		protected void Key(Keys keys)
		{
			Call(form, "FrmMain_KeyDown", form, new KeyEventArgs(keys));
		}

		protected Color PixelOfDrawing(int x, int y)
		{
			canvas.DrawBitmap = true;
			canvas.Refresh();
			return canvas.Drawing.GetPixel(x, y);
		}

		/// <summary>Runs the action, which opens a modal dialog, and meanwhile lets answer act on each new form until it returns true.</summary>
		protected static void WhileModal(MethodInvoker action, Predicate<Form> answer)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach(Form open in new System.Collections.ArrayList(Application.OpenForms))
				{
					if(open.Visible && !(open is FrmMain) && answer(open))
					{
						timer.Stop();
						return;
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Dispose();
			}
		}

		/// <summary>Picks the file and file type in the open or save dialog and presses its button, again while the dialog is still busy.</summary>
		protected static void WithFile(MethodInvoker action, FileDialog dialog, string path, int filterIndex)
		{
			WhileModal(action, delegate(Form open)
			{
				((ComboBox)Get(dialog, "fileTypeComboBox")).SelectedIndex = filterIndex - 1;
				((ComboBox)Get(dialog, "fileNameComboBox")).Text = path;
				((Button)Get(dialog, "openSaveButton")).PerformClick();
				return open.Visible == false;
			});
		}

		/// <summary>Presses the message box's button of that name (Mono's buttons do not all carry their DialogResult); tells whether one was pressed.</summary>
		protected static bool Answer(MethodInvoker action, DialogResult result)
		{
			bool answered = false;
			WhileModal(action, delegate(Form open)
			{
				foreach(Control control in open.Controls)
				{
					Button button = control as Button;
					if(button != null && button.Text.Replace("&", "") == result.ToString())
					{
						button.PerformClick();
						answered = true;
						return true;
					}
				}
				return false;
			});
			return answered;
		}
	}
}
