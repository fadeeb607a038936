/*
 * Checks FrmMain at window level: the static Main entry, the title watcher that fills nameLabel,
 * loading of the localization resource file, and the modal wait dialog LockForm shows. Main and
 * the LockForm setter each sit in a message loop, so each test acts from a WinForms timer firing
 * inside that loop, reads state, then ends the loop by exiting, cancelling or unlocking.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace Whiteboard.Tests
{
	[TestFixture]
	public class WindowTests : WhiteboardFixture
	{
		[Test]
		public void MainAnswersTheFormAndFileExitEndsIt()
		{
			FrmMain started = null;
			string language = null;
			bool autoPaste = true, fit = true;
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// Console output is captured to check the disconnect line written on exit.
			Console.SetOut(output);
			// Main does not return while its form runs, so this timer, firing inside Main's loop
			// after 300 ms, finds the new FrmMain, reads its settings and ends it through File >
			// Exit.
			System.Windows.Forms.Timer exit = new System.Windows.Forms.Timer();
			exit.Interval = 300;
			exit.Tick += delegate
			{
				exit.Stop();
				foreach(Form open in Application.OpenForms)
				{
					if(open is FrmMain && open != form)
					{
						started = (FrmMain)open;
					}
				}
				language = started.Language;
				autoPaste = started.AutoPaste;
				fit = started.FitBackgroundImageToScreen;
				Call(started, "mnuItemFileExit_Click", null, EventArgs.Empty);
			};
			exit.Start();
			try
			{
				typeof(FrmMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			}
			finally
			{
				Console.SetOut(console);
				exit.Dispose();
			}
			Assert.AreEqual(CultureInfo.CurrentUICulture.Name, language);
			Assert.IsFalse(autoPaste);
			Assert.IsFalse(fit);
			Assert.IsTrue(started.IsDisposed);
			StringAssert.Contains("WhiteboardClient Disconnected!", output.ToString());
		}

		[Test]
		public void TitleCheckerShowsTheNameBeforeTheDash()
		{
			form.Text = "Carol - Whiteboard";
			// Polls up to 25 times at 100 ms, pumping messages, giving the title watcher about 2.5
			// seconds.
			for(int i = 0; i < 25 && ((Label)Get(form, "nameLabel")).Text != "Carol"; i++)
			{
				Thread.Sleep(100);
				Application.DoEvents();
			}
			Assert.AreEqual("Carol", ((Label)Get(form, "nameLabel")).Text);
		}

		[Test]
		public void LanguageLoadsTheLocalizationFileAndWithoutItTheDesignerTextsStay()
		{
			form.Language = "en";
			Assert.AreEqual("Whiteboard Project (*.swb)|*.swb", Get(form, "FileFilterProject"));
			Assert.AreEqual("Open...", ((MenuItem)Get(form, "mnuItemFileOpen")).Text);
			Assert.AreEqual("Automatically Clipboard", ((MenuItem)Get(form, "mnuItemBackgroundAutomatically")).Text);

			string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "StudyLocalization.resources");
			// With the resource file moved aside, a newly opened whiteboard keeps its designer
			// texts; finally moves the file back even if an assertion fails.
			File.Move(file, file + ".away");
			try
			{
				FrmMain alone = Open("Alone");
				alone.Language = "en";
				StringAssert.StartsWith("PRIDELIO", (string)Get(alone, "FileFilterProject"));
				alone.Close();
			}
			finally
			{
				File.Move(file + ".away", file);
			}
		}

		[Test]
		public void LockFormShowsTheWaitDialogWhoseCancelClosesTheWhiteboard()
		{
			bool menuEnabled = true, locked = false;
			string size = null;
			form.UpComingBytSize = 4096;
			// Setting LockForm to true shows the wait dialog modally and returns only when it
			// closes, so the checks run from the timer inside that call.
			WhileModal(delegate { form.LockForm = true; }, delegate(Form open)
			{
				menuEnabled = ((Panel)Get(open.Owner, "panelMainMenu")).Enabled;
				locked = form.LockForm;
				size = ((Label)Get(open, "labelSize")).Text;
				((Button)Get(open, "buttonCancel")).PerformClick();
				return true;
			});
			Assert.IsFalse(menuEnabled);
			Assert.IsTrue(locked);
			StringAssert.Contains("4", size);
			Assert.IsTrue(form.IsDisposed);
		}

		[Test]
		public void LockFormFalseClosesTheWaitDialogAndEnablesTheForm()
		{
			WaitDialog dialog = null;
			form.UpComingBytSize = 10;
			WhileModal(delegate { form.LockForm = true; }, delegate(Form open)
			{
				dialog = (WaitDialog)open;
				// Unlocking from inside the dialog closes it, which ends the modal call that set
				// LockForm.
				form.LockForm = false;
				return true;
			});
			Assert.IsFalse(dialog.Visible);
			Assert.IsTrue(((Panel)Get(form, "panelMainMenu")).Enabled);
			Assert.IsFalse(form.LockForm);
		}
	}
}
