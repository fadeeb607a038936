/*
 * Drives one whiteboard through its menu handlers, key handler and canvas mouse overrides, then
 * checks GraphList, undo state and menu enabling. Each test starts from the empty whiteboard the
 * fixture opens and builds graphs with helpers, so GraphList indexes follow creation order until
 * an edit reorders them. RightClick acts inside a blocking context menu from a second thread, and
 * the project test answers nested message boxes with timers running at the same time. ForeignGraph
 * gives the open check a serializable graph type the whiteboard never creates.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DrawControl;
using NUnit.Framework;

namespace Whiteboard.Tests
{
	[TestFixture]
	public class EditingTests : WhiteboardFixture
	{
		private MenuItem Item(string name)
		{
			return (MenuItem)Get(form, name);
		}

		/// <summary>
		/// Each rectangle is 40 by 30 and the next starts 60 further right, so three give
		/// (20,20,40,30), (80,20,40,30) and (140,20,40,30); the select tool is left on so later
		/// mouse calls pick and move graphs.
		/// </summary>
		private void Rectangles(int count)
		{
			Tool("tbRectangle");
			for(int i = 0; i < count; i++)
			{
				Drag(20 + 60 * i, 20, 60 + 60 * i, 50);
			}
			Tool("tbSelect");
		}

		/// <summary>File > Open, choosing that project file.</summary>
		private void OpenProject(string path)
		{
			// Filter index 1 is the project file type.
			WithFile(delegate { Click("mnuItemFileOpen_Click", null); }, (FileDialog)Get(form, "openFileDialog1"), path, 1);
		}

		/// <summary>Right-clicks the canvas; while FrmMain's menu is up, inMenu acts in it. Returns the menu's last entry.</summary>
		private string RightClick(int x, int y, MethodInvoker inMenu)
		{
			// Set by the posted delegate on the UI thread; Mouse returns only after that
			// delegate's Hide ends the menu, so last is filled by then.
			string last = null;
			// The menu's own loop runs no timers, so the action is posted from another thread
			System.Threading.Thread poster = new System.Threading.Thread(delegate()
			{
				System.Threading.Thread.Sleep(200);
				form.BeginInvoke(new MethodInvoker(delegate
				{
					ContextMenu menu = (ContextMenu)Get(form, "currentMergeMenu");
					last = menu.MenuItems[menu.MenuItems.Count - 1].Text;
					inMenu();
					Call(menu, "Hide");
				}));
			});
			// Started before the right press because OnMouseDown does not return while the menu is
			// up.
			poster.Start();
			Mouse("OnMouseDown", MouseButtons.Right, x, y);
			poster.Join();
			return last;
		}

		[Test]
		public void SelectMovesAndTheEditMenuEditsUndoesAndPastes()
		{
			Rectangles(3);
			// The press at (40,35) lands inside the first rectangle, and the drag to (45,45) moves
			// it by (5,10), from (20,20) to (25,30).
			Drag(40, 35, 45, 45);
			Assert.AreEqual(new Rectangle(25, 30, 40, 30), canvas.GraphList[0].Bounds);
			Assert.IsTrue(Item("mnuItemUndo").Enabled);
			Click("mnuItemUndo_Click", null);
			Assert.AreEqual(new Rectangle(20, 20, 40, 30), canvas.GraphList[0].Bounds);

			// A press and release without movement selects the first rectangle without moving it.
			Mouse("OnMouseDown", MouseButtons.Left, 40, 35);
			Mouse("OnMouseUp", MouseButtons.Left, 40, 35);
			Click("mnuItemEditCopy_Click", null);
			Assert.IsTrue(Item("mnuItemEditPaste").Enabled);
			Click("mnuItemEditPaste_Click", null);
			Assert.AreEqual(4, canvas.GraphList.Count);
			// The copy lands 10 right and 10 down of the original at (20,20), appended at index 3
			// with its own Id.
			Assert.AreEqual(new Rectangle(30, 30, 40, 30), canvas.GraphList[3].Bounds);
			Assert.AreNotEqual(canvas.GraphList[0].Id, canvas.GraphList[3].Id);

			Click("mnuItemEditSelectAll_Click", null);
			Click("mnuItemEditDelete_Click", null);
			Assert.AreEqual(0, canvas.GraphList.Count);
			// Two undos must leave three graphs: one reverts the delete of all four, the next the
			// paste.
			Click("mnuItemUndo_Click", null);
			Click("mnuItemUndo_Click", null);
			Assert.AreEqual(3, canvas.GraphList.Count);

			Guid first = canvas.GraphList[0].Id;
			Mouse("OnMouseDown", MouseButtons.Left, 40, 35);
			Mouse("OnMouseUp", MouseButtons.Left, 40, 35);
			Click("mnuItemEditBringToFront_Click", null);
			// Bring to front moves the selected graph to the end of GraphList; send to back moves
			// it to index 0.
			Assert.AreEqual(first, canvas.GraphList[2].Id);
			Click("mnuItemEditSendToBack_Click", null);
			Assert.AreEqual(first, canvas.GraphList[0].Id);
			Click("mnuItemEditCut_Click", null);
			Assert.AreEqual(2, canvas.GraphList.Count);
			Click("mnuItemEditPaste_Click", null);
			Assert.AreEqual(3, canvas.GraphList.Count);
			// The pasted graph is new, so its Id differs from the one that was cut.
			Assert.AreNotEqual(first, canvas.GraphList[2].Id);
		}

		[Test]
		public void KeysDoWhatTheEditMenuDoesAndAClickOnEmptyGroundUnselects()
		{
			Rectangles(2);
			Key(Keys.Control | Keys.A);
			Key(Keys.Delete);
			Assert.AreEqual(0, canvas.GraphList.Count);
			Key(Keys.Control | Keys.Z);
			// One Ctrl+Z restores both rectangles, since a single delete removed them together.
			Assert.AreEqual(2, canvas.GraphList.Count);

			Mouse("OnMouseDown", MouseButtons.Left, 40, 35);
			Key(Keys.Control | Keys.C);
			Key(Keys.Control | Keys.V);
			Assert.AreEqual(3, canvas.GraphList.Count);
			Key(Keys.Control | Keys.X);
			Assert.AreEqual(2, canvas.GraphList.Count);

			Mouse("OnMouseDown", MouseButtons.Left, 40, 35);
			// This press hits no graph and drops the selection, so the Delete below removes
			// nothing.
			Mouse("OnMouseDown", MouseButtons.Left, 300, 200);
			Key(Keys.Delete);
			Assert.AreEqual(2, canvas.GraphList.Count);
		}

		[Test]
		public void NothingSelectedNothingToUndoAndNothingToPasteChangeNothing()
		{
			Assert.IsFalse(Item("mnuItemUndo").Enabled);
			Click("mnuItemUndo_Click", null);
			Rectangles(1);
			// Clearing UndoStatus disables Undo, and the delete and reorder below, with nothing
			// selected, must leave it false.
			canvas.UndoStatus = false;
			Assert.IsFalse(Item("mnuItemUndo").Enabled);
			Click("mnuItemEditDelete_Click", null);
			Click("mnuItemEditBringToFront_Click", null);
			Assert.IsFalse(canvas.UndoStatus);
			// Plain text on the clipboard, and a copy with nothing selected, must not enable Paste
			// or add a graph.
			Clipboard.SetText("not graphs");
			Click("mnuItemEditCopy_Click", null);
			Click("mnuItemEditPaste_Click", null);
			Assert.IsFalse(Item("mnuItemEditPaste").Enabled);
			Assert.AreEqual(1, canvas.GraphList.Count);
		}

		[Test]
		public void RightClickShowsTheMenuOfTheGraphAndChangesOnlyThatGraph()
		{
			Rectangles(2);
			TextPointerAndPicture(20, 100);
			// The test relies on the 17th color entry giving pure red and the 8th width entry
			// giving width 8, as the asserts below check.
			MenuItem red = ((ContextMenu)Get(form, "contextMenuColors")).MenuItems[16];
			MenuItem width8 = ((ContextMenu)Get(form, "contextMenuWidths")).MenuItems[7];

			Assert.AreEqual("Background", RightClick(400, 250, delegate { Assert.IsFalse(canvas.IsRightMouseDown); }));
			Assert.AreEqual("Width", RightClick(40, 35, delegate { Click("ClickColorItems", red); }));
			RightClick(40, 35, delegate { Click("ClickWidthItems", width8); });
			Assert.AreEqual(Color.FromArgb(255, 0, 0), canvas.GraphList[0].Color);
			Assert.AreEqual(8, canvas.GraphList[0].Width);
			// The second rectangle keeps black and width 1, so the menu acts only on the graph
			// under the click.
			Assert.AreEqual(Color.Black, canvas.GraphList[1].Color);
			Assert.AreEqual(1, canvas.GraphList[1].Width);
			Assert.IsFalse(canvas.IsRightMouseDown);

			Assert.AreEqual("Text", RightClick(25, 105, delegate { Click("mnuItemFontFamilyVerdana_Click", null); }));
			Assert.AreEqual(new FontFamily("Verdana").Name, ((TextGraph)canvas.GraphList[2]).FontFamily);
			// The font goes to the text graph alone; the menu's Verdana item stays unchecked.
			Assert.IsFalse(Item("mnuItemFontFamilyVerdana").Checked);

			Bitmap before = ((PointerGraph)canvas.GraphList[3]).Image;
			// The sixth entry of the pointer's Change submenu swaps its image; the active tool
			// stays Pointer.
			Assert.AreEqual("Change", RightClick(210, 110, delegate { Click("ClickPointerItems", Item("mnuItemPointerChange").MenuItems[5]); }));
			Assert.AreNotSame(before, ((PointerGraph)canvas.GraphList[3]).Image);
			Assert.AreEqual(Canvas.UtilType.Pointer, canvas.ActiveUtil);

			Assert.AreEqual("Select All", RightClick(310, 110, delegate {}));

			Tool("tbLine");
			Drag(10, 200, 100, 200);
			// A line drawn afterwards still gets black and width 1, so right-click changes leave
			// the pen defaults alone.
			Assert.AreEqual(Color.Black, canvas.GraphList[5].Color);
			Assert.AreEqual(1, canvas.GraphList[5].Width);
		}

		[Test]
		public void ProjectsAreSavedAndOpenedAndNewAsksToSaveChanges()
		{
			Rectangles(2);
			Answer(delegate { Click("mnuItemFileNew_Click", null); }, DialogResult.Cancel);
			Assert.AreEqual(2, canvas.GraphList.Count);
			// Yes, but the save fails: the user is told and the drawing stays
			typeof(FrmMain).GetField("filePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, "/dev/full");
			// The inner Answer presses Yes on the save question; the outer one presses OK on the
			// error box and returns true only if that box appeared.
			Assert.IsTrue(Answer(delegate { Answer(delegate { Click("mnuItemFileNew_Click", null); }, DialogResult.Yes); }, DialogResult.OK));
			Assert.AreEqual(2, canvas.GraphList.Count);

			string project = TempFile(".swb");
			// Save As also sets the form's file path, so the later New with Yes saves to this
			// project, as the reopen to three graphs shows.
			WithFile(delegate { Click("mnuItemFileSaveAsProject_Click", null); }, (FileDialog)Get(form, "saveFileDialog1"), project, 1);
			Guid second = canvas.GraphList[1].Id;
			Answer(delegate { Click("mnuItemFileNew_Click", null); }, DialogResult.No);
			Assert.AreEqual(0, canvas.GraphList.Count);

			OpenProject(project);
			Assert.AreEqual(2, canvas.GraphList.Count);
			Assert.AreEqual(second, canvas.GraphList[1].Id);

			Rectangles(1);
			Answer(delegate { Click("mnuItemFileNew_Click", null); }, DialogResult.Yes);
			Assert.AreEqual(0, canvas.GraphList.Count);
			OpenProject(project);
			Assert.AreEqual(3, canvas.GraphList.Count);

			string junk = TempFile(".swb");
			File.WriteAllText(junk, "not a project");
			canvas.UndoStatus = false;
			// The file does not deserialize into a project, so an error box is answered and the
			// three graphs stay.
			Answer(delegate { OpenProject(junk); }, DialogResult.OK);
			Assert.AreEqual(3, canvas.GraphList.Count);

			// A file from elsewhere that holds graphs of a kind no whiteboard makes is not opened
			GraphList foreign = new GraphList();
			foreign.Add(new ForeignGraph());
			using(Stream stream = File.Create(junk))
			{
				// A real serialized GraphList, so the refusal rests on the graph type, not on the
				// file format.
				new BinaryFormatter().Serialize(stream, foreign);
			}
			Answer(delegate { OpenProject(junk); }, DialogResult.OK);
			Assert.AreEqual(3, canvas.GraphList.Count);
		}

		[Test]
		public void ClipboardChangesReachTheCanvasThroughWndProc()
		{
			// 0x308 is WM_DRAWCLIPBOARD, the notice a clipboard viewer gets when the clipboard
			// changes; calling WndProc with it replays that notice.
			object[] drawClipboard = {Message.Create(form.Handle, 0x308, IntPtr.Zero, IntPtr.Zero)};
			Clipboard.SetDataObject(new DataObject("DrawControl.GraphList", new GraphList()));
			Call(form, "WndProc", drawClipboard);
			Assert.IsTrue(Item("mnuItemEditPaste").Enabled);
			Clipboard.SetText("text");
			Call(form, "WndProc", drawClipboard);
			Assert.IsFalse(Item("mnuItemEditPaste").Enabled);
		}
	}

	/// <summary>A graph of a kind that the whiteboard does not make.</summary>
	[Serializable]
	public class ForeignGraph : GraphBase
	{
		/// <summary>
		/// Empty bounds, no drawing and no movement are enough for a graph that only has to be
		/// serialized.
		/// </summary>
		public override Rectangle Bounds
		{
			get { return Rectangle.Empty; }
		}

		public override void Draw(Graphics graphics)
		{
		}

		public override void Move(int dx, int dy)
		{
		}
	}
}
