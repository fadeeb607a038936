/*
 * Tests drawing on a whiteboard form end to end. Each test drives the form's menu and tool
 * handlers and the canvas's mouse and text-box handlers by name. It then checks the graphs in
 * canvas.GraphList, the cursor position or pixels of the drawn picture, including pictures written
 * to and read back from files. The fixture supplies form, canvas and the helpers for clicks,
 * drags, file dialogs and modal dialogs.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DrawControl;
using NUnit.Framework;

namespace Whiteboard.Tests
{
	[TestFixture]
	public class DrawingTests : WhiteboardFixture
	{
		/// <summary>
		/// Compared through ToArgb, because Color equality also compares names and a named
		/// Color.Red would not equal this value.
		/// </summary>
		private static readonly Color Red = Color.FromArgb(255, 0, 0);

		/// <summary>
		/// A solid blue 20×10 PNG in a temp file; the tests expect it at the origin at that size.
		/// </summary>
		private string BluePicture()
		{
			string path = TempFile(".png");
			using(Bitmap bitmap = new Bitmap(20, 10))
			{
				using(Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.Blue);
				}
				bitmap.Save(path, ImageFormat.Png);
			}
			return path;
		}

		[Test]
		public void ToolsDrawTheirShapeInPenColourAndWidthWhileTheCursorIsKeptInside()
		{
			// The assertions below expect colour item 16 to give Red and width item 4 a pen width
			// of 5.
			Click("ClickColorItems", ((ContextMenu)Get(form, "contextMenuColors")).MenuItems[16]);
			Click("ClickWidthItems", ((ContextMenu)Get(form, "contextMenuWidths")).MenuItems[4]);
			string[] tools = {"tbLine", "tbArrow", "tbRectangle", "tbEllipse", "tbFreeHand"};
			Type[] kinds = {typeof(LineGraph), typeof(ArrowGraph), typeof(RectangleGraph), typeof(EllipseGraph), typeof(FreehandGraph)};
			// With these bounds every drag step finds the cursor at (50,500) outside and moves it
			// to (100,299): X clamps to the left edge, Y to Bottom - 1.
			canvas.OwnerBounds = new Rectangle(100, 100, 300, 200);
			for(int i = 0; i < tools.Length; i++)
			{
				Tool(tools[i]);
				Cursor.Position = new Point(50, 500);
				// Each tool draws 60 pixels further right, so the graphs do not overlap.
				Mouse("OnMouseDown", MouseButtons.Left, 10 + 60 * i, 10);
				Mouse("OnMouseMove", MouseButtons.Left, 30 + 60 * i, 40);
				Mouse("OnMouseUp", MouseButtons.Left, 50 + 60 * i, 60);
				Assert.AreEqual(new Point(100, 299), Cursor.Position);
			}
			Assert.AreEqual(5, canvas.GraphList.Count);
			for(int i = 0; i < tools.Length; i++)
			{
				Assert.AreEqual(kinds[i], canvas.GraphList[i].GetType());
				Assert.AreEqual(Red, canvas.GraphList[i].Color);
				Assert.AreEqual(5, canvas.GraphList[i].Width);
			}
			// Three points: the press, the move and the move repeated by the release.
			Assert.AreEqual(3, ((FreehandGraph)canvas.GraphList[4]).Points.Count);
			// (130,35) lies on the left edge of the rectangle, drawn from (130,10) to (170,60)
			// with a 5-pixel pen.
			Assert.AreEqual(Red.ToArgb(), PixelOfDrawing(130, 35).ToArgb());
		}

		[Test]
		public void ADragAfterTheWindowMovedDrawsWhereTheMouseWentAndIsHeldAtTheCanvasEdge()
		{
			// Moved by its title bar, which has the mouse captured: the bounds then taken must not hold the cursor
			Panel titleBar = (Panel)Get(form, "panelControlBox");
			Point start = form.Location;
			titleBar.Capture = true;
			// Dragging the title bar from (50,5) to (20,25) moves the form by (-30,+20).
			Call(form, "panelControlBox_MouseDown", titleBar, new MouseEventArgs(MouseButtons.Left, 1, 50, 5, 0));
			Call(form, "panelControlBox_MouseMove", titleBar, new MouseEventArgs(MouseButtons.Left, 1, 20, 25, 0));
			Assert.AreEqual(new Point(start.X - 30, start.Y + 20), form.Location);
			Tool("tbLine");
			Cursor.Position = new Point(600, 600);
			Drag(10, 10, 200, 100);
			Assert.AreEqual(new Point(600, 600), Cursor.Position);
			Assert.AreEqual(1, canvas.GraphList.Count);
			// Released and moved again: the bounds follow the window to the canvas's edge
			titleBar.Capture = false;
			form.Location = new Point(form.Left + 40, form.Top);
			Point edge = canvas.PointToScreen(Point.Empty);
			// A cursor left of the canvas is pulled to the canvas's left screen edge; its Y,
			// already inside, stays.
			Cursor.Position = new Point(0, edge.Y + 50);
			Drag(10, 10, 200, 100);
			Assert.AreEqual(new Point(edge.X, edge.Y + 50), Cursor.Position);
		}

		[Test]
		public void TextToolWritesTheTypedTextInTheChosenFontAndAnEmptyBoxAddsNothing()
		{
			// The first box is committed by Enter with "Hello"; the second, opened at (100,100),
			// stays empty, so Enter adds nothing and one graph remains.
			Click("mnuItemFontFamilyCourierNew_Click", null);
			Click("mnuItemFontSize_Click", Get(form, "mnuItemFontSize16"));
			Click("mnuItemFontStyleBold_Click", null);
			Tool("tbText");
			Mouse("OnMouseDown", MouseButtons.Left, 30, 40);
			TextBox box = (TextBox)Get(canvas, "textBox");
			box.Text = "Hello";
			Call(canvas, "textBox_KeyDown", box, new KeyEventArgs(Keys.Enter));
			Mouse("OnMouseDown", MouseButtons.Left, 100, 100);
			Call(canvas, "textBox_KeyDown", Get(canvas, "textBox"), new KeyEventArgs(Keys.Enter));

			Assert.AreEqual(1, canvas.GraphList.Count);
			TextGraph text = (TextGraph)canvas.GraphList[0];
			Assert.AreEqual("Hello", text.Text);
			Assert.AreEqual(new Point(30, 40), text.Location);
			// Compared with the name of the installed family, since that name is what the canvas
			// stores.
			Assert.AreEqual(new FontFamily("Courier New").Name, text.FontFamily);
			Assert.AreEqual(16, text.FontSize);
			Assert.AreEqual(FontStyle.Bold, text.FontStyle);
		}

		[Test]
		public void PointerMenuChoosesTheImageThatThePointerToolPutsAtTheClick()
		{
			// One menu choice both picks the image and switches to the Pointer tool; the bounds
			// expect that image to be 32×32.
			Click("ClickPointerItems", ((ContextMenu)Get(form, "contextMenuPointer")).MenuItems[3]);
			Assert.AreEqual(Canvas.UtilType.Pointer, canvas.ActiveUtil);
			Mouse("OnMouseDown", MouseButtons.Left, 50, 60);
			PointerGraph pointer = (PointerGraph)canvas.GraphList[0];
			Assert.AreEqual(new Rectangle(50, 60, 32, 32), pointer.Bounds);
		}

		[Test]
		public void InsertPictureFromFilePutsItAtTheOriginAndSwitchesToSelect()
		{
			WithFile(delegate { Click("mnuItemInsertPictureFromFile_Click", null); }, (FileDialog)Get(form, "openFileDialog1"), BluePicture(), 1);
			Assert.IsInstanceOf(typeof(PictureGraph), canvas.GraphList[0]);
			Assert.AreEqual(new Rectangle(0, 0, 20, 10), canvas.GraphList[0].Bounds);
			Assert.AreEqual(Canvas.UtilType.Select, canvas.ActiveUtil);
			Assert.AreEqual(Color.Blue.ToArgb(), PixelOfDrawing(15, 5).ToArgb());
		}

		[Test]
		public void BackgroundFromFileIsDrawnAtItsSizeOrFittedAndClearRemovesIt()
		{
			// File > Open, cancelled, leaves the dialog set for project files
			FileDialog dialog = (FileDialog)Get(form, "openFileDialog1");
			// Open is cancelled first so the dialog is left with the project filter; the
			// background load must then set its own filter, as checked below.
			WhileModal(delegate { Click("mnuItemFileOpen_Click", null); }, delegate { ((Button)Get(dialog, "cancelButton")).PerformClick(); return true; });
			WithFile(delegate { Click("mnuItemBackgroundFromFile_Click", null); }, dialog, BluePicture(), 1);
			Assert.AreEqual(Get(form, "FileFilterInsertFromFile"), dialog.Filter);
			// A point far from the 20×10 picture: white at its own size, blue once the picture is
			// stretched over the canvas.
			Point farCorner = new Point(canvas.ClientSize.Width - 40, canvas.ClientSize.Height - 40);
			Assert.AreEqual(Color.Blue.ToArgb(), PixelOfDrawing(15, 5).ToArgb());
			Assert.AreEqual(Color.White.ToArgb(), PixelOfDrawing(farCorner.X, farCorner.Y).ToArgb());
			form.FitBackgroundImageToScreen = true;
			Assert.AreEqual(Color.Blue.ToArgb(), PixelOfDrawing(farCorner.X, farCorner.Y).ToArgb());
			Click("mnuItemBackgroundClear_Click", null);
			Assert.AreEqual(Color.White.ToArgb(), PixelOfDrawing(15, 5).ToArgb());
		}

		[Test]
		public void SaveAsPictureWritesTheDrawingWithoutSelectionMarks()
		{
			Click("ClickColorItems", ((ContextMenu)Get(form, "contextMenuColors")).MenuItems[16]);
			Tool("tbRectangle");
			Drag(20, 20, 60, 50);
			canvas.SelectAll();
			string png = TempFile(".png");
			string bmp = TempFile(".bmp");
			WithFile(delegate { Click("mnuItemFileSaveAsPicture_Click", null); }, (FileDialog)Get(form, "saveFileDialog1"), png, 5);
			WithFile(delegate { Click("mnuItemFileSaveAsPicture_Click", null); }, (FileDialog)Get(form, "saveFileDialog1"), bmp, 1);
			using(Bitmap saved = new Bitmap(png))
			{
				Assert.AreEqual(ImageFormat.Png, saved.RawFormat);
				Assert.AreEqual(canvas.ClientSize, saved.Size);
				// (20,35) lies on the rectangle's left edge; the pixel just outside it stays
				// white, so no selection mark is in the saved picture although everything is
				// selected.
				Assert.AreEqual(Red.ToArgb(), saved.GetPixel(20, 35).ToArgb());
				Assert.AreEqual(Color.White.ToArgb(), saved.GetPixel(16, 35).ToArgb());
			}
			using(Bitmap saved = new Bitmap(bmp))
			{
				Assert.AreEqual(ImageFormat.Bmp, saved.RawFormat);
				Assert.AreEqual(Red.ToArgb(), saved.GetPixel(20, 35).ToArgb());
			}
		}

		[Test]
		public void HitTestFindsTheTopmostGraphUnderThePointOnly()
		{
			Tool("tbLine");
			Drag(10, 10, 110, 10);
			Tool("tbEllipse");
			Drag(10, 50, 110, 150);
			Tool("tbRectangle");
			Drag(60, 100, 160, 160);
			Tool("tbFreeHand");
			Drag(200, 10, 240, 50);

			Assert.IsInstanceOf(typeof(LineGraph), canvas.GraphAt(new Point(60, 12)));
			// 10 pixels below the line, beyond the 3.5 pixels NearSegment allows for width 1.
			Assert.IsNull(canvas.GraphAt(new Point(60, 20)));
			Assert.IsInstanceOf(typeof(EllipseGraph), canvas.GraphAt(new Point(60, 80)));
			// Inside the ellipse's bounding box but outside the padded ellipse itself.
			Assert.IsNull(canvas.GraphAt(new Point(14, 54)));
			Assert.IsInstanceOf(typeof(RectangleGraph), canvas.GraphAt(new Point(80, 120)));
			Assert.IsInstanceOf(typeof(FreehandGraph), canvas.GraphAt(new Point(221, 31)));
			// Inside the stroke's bounds but about 21 pixels from the straight path from (200,10)
			// to (240,50), on which (221,31) lies.
			Assert.IsNull(canvas.GraphAt(new Point(230, 10)));
		}

		[Test]
		public void AnArrowHasAHeadAtItsEndAndALineHasNone()
		{
			LineGraph line = new LineGraph();
			ArrowGraph arrow = new ArrowGraph();
			line.End = arrow.End = new Point(50, 20);
			line.Start = arrow.Start = new Point(10, 20);
			foreach(LineGraph graph in new LineGraph[] {line, arrow})
			{
				using(Bitmap bitmap = new Bitmap(60, 40))
				using(Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.Clear(Color.White);
					graph.Draw(graphics);
					// (44,22) falls inside the arrow head, whose wings reach back to about x 41
					// and 4.4 pixels either side, but a 1-pixel line at y 20 does not reach it;
					// (14,22) stays white for both.
					Assert.AreEqual(graph == arrow, bitmap.GetPixel(44, 22).ToArgb() != Color.White.ToArgb());
					Assert.AreEqual(Color.White.ToArgb(), bitmap.GetPixel(14, 22).ToArgb());
				}
			}
		}
	}
}
