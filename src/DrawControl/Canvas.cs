/*
 * A Windows Forms control that keeps the board's graphs in drawing order, creates, selects and
 * moves them with the mouse, and paints them over an optional background. Local edits first call
 * PushUndo, which serializes the whole list onto undoStack. They then call SendMessage, which
 * raises GraphChanged with a name-and-data ArrayList only while Connected is set; a single new
 * graph goes out alone through GraphAdded. Received applies such data from another whiteboard
 * without sending anything back. The selection is kept as graph Ids because undo and received
 * lists bring in new graph objects. Clipboard and undo content pass through BinaryFormatter round
 * trips, which yield independent copies of the graphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace DrawControl
{
	/// <summary>
	/// The drawing surface of the whiteboard: draws, selects and edits graphs, keeps the undo history,
	/// talks to the clipboard and sends and receives the changes of a session.
	/// </summary>
	public class Canvas : System.Windows.Forms.Control
	{
		#region Types
		/// <summary>
		/// activeUtil decides what a left press does in OnMouseDown. Select picks and moves, Text
		/// opens an edit box and Pointer places an image at once. Freehand collects points, and the
		/// other four drag a shape from start to end.
		/// </summary>
		public enum UtilType
		{
			Select,
			Line,
			Arrow,
			Rectangle,
			Ellipse,
			Freehand,
			Text,
			Pointer
		}

		public enum OwnerType
		{
			GUI
		}
		#endregion

		#region Events
		/// <summary>
		/// GraphAdded carries one newly added graph; GraphChanged carries the whole graph list or
		/// the background, both only while Connected is true.
		/// </summary>
		public event GraphAddedHandler GraphAdded;
		public event GraphChangedHandler GraphChanged;
		public event PasteEnabledHandler PasteEnabled;
		public event ContextMenuColorAndWidthHandler ShowContextMenu;
		public event UndoEnabledHandler UndoEnabled;
		#endregion

		#region Messages
		// A GraphChanged message is an ArrayList: one of these names, then its data.
		private const string MESSAGE_GRAPHS = "Graphs";
		/// <summary>
		/// With MESSAGE_BACKGROUND the second item is the Bitmap, or null when the background was
		/// cleared. With MESSAGE_GRAPHS it is the complete current GraphList, not a list of
		/// changes.
		/// </summary>
		private const string MESSAGE_BACKGROUND = "Background";
		/// <summary>
		/// Paste and PasteEnabled only look for this format, so only data put there by
		/// CopyToClipboard counts as pasteable.
		/// </summary>
		private const string CLIPBOARD_FORMAT = "DrawControl.GraphList";
		/// <summary>
		/// Each paste shifts the copies right and down, e.g. a rectangle from (20,20) to (60,50) is
		/// pasted at (30,30) to (70,60), so it does not lie exactly over its source.
		/// </summary>
		private const int PASTE_OFFSET = 10;
		#endregion

		#region Variables
		private GraphList graphs = new GraphList();
		/// <summary>
		/// Ids rather than references, so the selection still means something after Undo or
		/// Received swap in new graph objects. An Id with no graph is ignored by SelectedGraphs and
		/// dropped by ReplaceGraphs.
		/// </summary>
		private List<Guid> selection = new List<Guid>();
		/// <summary>
		/// Each entry is the serialized list as it was before one change; Undo deserializes the top
		/// entry and makes it the current list.
		/// </summary>
		private Stack<byte[]> undoStack = new Stack<byte[]>();
		private Bitmap backgroundImage;
		/// <summary>
		/// Cached picture returned by Drawing; it is only rebuilt on a read while DrawBitmap is
		/// true.
		/// </summary>
		private Bitmap drawing;
		private UtilType activeUtil = UtilType.Freehand;

		// What new graphs get
		private Color penColor = Color.Black;
		private int penWidth = 1;
		private string fontFamily = FontFamily.GenericSansSerif.Name;
		private int fontSize = 12;
		private FontStyle fontStyle = FontStyle.Regular;
		/// <summary>
		/// The Pointer tool and SetPointerImage copy this bitmap for each placed pointer, so a
		/// later change of image leaves placed pointers as they are.
		/// </summary>
		private Bitmap pointerImage;

		// Mouse work in progress
		private GraphBase newGraph;
		/// <summary>
		/// The Text tool's open edit box, or null when none is open; CommitText turns it into a
		/// graph.
		/// </summary>
		private TextBox textBox;
		/// <summary>
		/// True from a Select press on a graph until the left button is released; while true, mouse
		/// moves shift the selected graphs.
		/// </summary>
		private bool moving;
		private Point mouseDownPoint;
		/// <summary>
		/// Previous mouse position, so each move shifts graphs by the step since the last event,
		/// not by the distance since the press.
		/// </summary>
		private Point lastPoint;
		/// <summary>
		/// Snapshot taken at the Select press; it is pushed only if the release point differs from
		/// the press point, so a plain click that selects leaves no undo entry.
		/// </summary>
		private byte[] moveUndo;
		#endregion

		#region Properties
		public OwnerType Type;
		/// <summary>
		/// Screen rectangle the cursor is held inside while a button is down; a rectangle without
		/// width or height turns the clamping off.
		/// </summary>
		public Rectangle OwnerBounds;
		/// <summary>
		/// Gates every outgoing event of the session: without it GraphAdded and GraphChanged are
		/// never raised.
		/// </summary>
		public bool Connected;
		/// <summary>
		/// Set by a right press: true when it hit a graph, false on empty canvas; a left press
		/// resets it.
		/// </summary>
		public bool IsRightMouseDown;
		/// <summary>
		/// The canvas only ever sets this to true, in Received.
		/// </summary>
		public bool ReceivedStatus;
		public bool IsAutoPaste;
		/// <summary>
		/// Set to true to have the next read of Drawing render a fresh picture.
		/// </summary>
		public bool DrawBitmap;

		public UtilType ActiveUtil
		{
			get { return activeUtil; }
		}

		/// <summary>
		/// Setting it repaints; Render then stretches the background over the client area instead
		/// of drawing it at its own size from the origin.
		/// </summary>
		public bool FitBackgroundImageToScreen
		{
			get { return fitBackgroundImageToScreen; }
			set
			{
				fitBackgroundImageToScreen = value;
				Invalidate();
			}
		}
		private bool fitBackgroundImageToScreen;

		/// <summary>True while there is something to undo; false forgets the history.</summary>
		public bool UndoStatus
		{
			get { return undoStack.Count > 0; }
			set
			{
				// Setting true does nothing; the history only grows through PushUndo and finished
				// moves.
				if(value == false)
				{
					undoStack.Clear();
					OnUndoEnabled();
				}
			}
		}

		public GraphList GraphList
		{
			get { return graphs; }
			// Unlike ReplaceGraphs, this clears the whole selection; it takes no undo snapshot and
			// sends nothing.
			set
			{
				graphs = value;
				selection.Clear();
				Invalidate();
			}
		}

		/// <summary>The picture without selection marks, made anew after DrawBitmap was set.</summary>
		public Bitmap Drawing
		{
			get
			{
				// One-shot: DrawBitmap is reset after rendering, so later reads return the same
				// bitmap until it is set again. Math.Max(1, …) because a Bitmap cannot be zero
				// pixels wide or high, as when the control is collapsed.
				if(DrawBitmap)
				{
					drawing = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
					using(Graphics graphics = Graphics.FromImage(drawing))
					{
						Render(graphics, false);
					}
					DrawBitmap = false;
				}
				return drawing;
			}
		}
		#endregion

		#region Constructor and Initialize
		public Canvas()
		{
			// Double buffering, because Render clears and redraws everything on each paint.
			// ResizeRedraw so a fitted background is rescaled. Selectable so Focus() can take the
			// keys for OnKeyDown.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
			Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Empties the board and its background and clears the undo history (raising
		/// UndoEnabled(false)); nothing is sent to the session.
		/// </summary>
		public void Initialize()
		{
			graphs = new GraphList();
			selection.Clear();
			backgroundImage = null;
			UndoStatus = false;
			Invalidate();
		}
		#endregion

		#region Settings for new graphs, or changes to the right-clicked graph
		public void SetActiveUtil(UtilType util)
		{
			// An open text box is committed first, so changing tool does not lose typed text.
			CommitText();
			activeUtil = util;
			Cursor = util == UtilType.Select ? Cursors.Default : Cursors.Cross;
		}

		/// <summary>
		/// With forNewGraphs the value only becomes the default for graphs still to be drawn.
		/// Otherwise it is applied to the selected graphs (after a right-click, the clicked one)
		/// with an undo snapshot and a send. The other Set… methods follow the same pattern.
		/// </summary>
		public void SetPenColor(Color color, bool forNewGraphs)
		{
			if(forNewGraphs)
			{
				penColor = color;
				return;
			}
			ChangeSelected(typeof(GraphBase), delegate(GraphBase graph) { graph.Color = color; });
		}

		public void SetPenWidth(int width, bool forNewGraphs)
		{
			if(forNewGraphs)
			{
				penWidth = width;
				return;
			}
			ChangeSelected(typeof(GraphBase), delegate(GraphBase graph) { graph.Width = width; });
		}

		public void SetFontFamily(FontFamily family, bool forNewGraphs)
		{
			if(forNewGraphs)
			{
				fontFamily = family.Name;
				return;
			}
			// Only selected TextGraphs take a font change: ChangeSelected filters by type, and if
			// none match, no snapshot is taken and nothing is sent.
			ChangeSelected(typeof(TextGraph), delegate(GraphBase graph) { ((TextGraph)graph).FontFamily = family.Name; });
		}

		public void SetFontSize(int size, bool forNewGraphs)
		{
			if(forNewGraphs)
			{
				fontSize = size;
				return;
			}
			ChangeSelected(typeof(TextGraph), delegate(GraphBase graph) { ((TextGraph)graph).FontSize = size; });
		}

		public void SetFontStyle(FontStyle style, bool forNewGraphs)
		{
			if(forNewGraphs)
			{
				fontStyle = style;
				return;
			}
			ChangeSelected(typeof(TextGraph), delegate(GraphBase graph) { ((TextGraph)graph).FontStyle = style; });
		}

		public void SetPointerImage(Image image, bool forNewGraphs)
		{
			if(forNewGraphs)
			{
				// A copy, so the caller may dispose or change its own image.
				pointerImage = new Bitmap(image);
				return;
			}
			ChangeSelected(typeof(PointerGraph), delegate(GraphBase graph) { ((PointerGraph)graph).Image = new Bitmap(image); });
		}

		public void SetPictureImage(Bitmap image, int x, int y)
		{
			// The PictureGraph holds the given bitmap itself; it is added with an undo snapshot
			// and sent through GraphAdded.
			PictureGraph picture = new PictureGraph();
			picture.Image = image;
			picture.Location = new Point(x, y);
			AddGraph(picture);
		}

		/// <summary>Sets the background (null clears it); send: tell the session, refresh: repaint now.</summary>
		public void SetBackgroundImage(Bitmap image, bool send, bool refresh)
		{
			// The background is not part of the undo snapshots, so Undo does not bring back an
			// earlier background.
			backgroundImage = image;
			if(send)
			{
				SendMessage(MESSAGE_BACKGROUND, image);
			}
			if(refresh)
			{
				Invalidate();
			}
		}
		#endregion

		#region Editing
		public void SelectAll()
		{
			selection.Clear();
			foreach(GraphBase graph in graphs)
			{
				selection.Add(graph.Id);
			}
			Invalidate();
		}

		public void UnSelectAll()
		{
			selection.Clear();
			Invalidate();
		}

		public void DeleteSelected()
		{
			// BeginChange snapshots before removal so Undo restores the graphs; the loop runs over
			// the separate changed list, so removing from graphs during it is allowed.
			ArrayList changed = BeginChange(typeof(GraphBase));
			foreach(GraphBase graph in changed)
			{
				graphs.Remove(graph);
			}
			selection.Clear();
			EndChange(changed);
		}

		public void SetBringToFront()
		{
			// Removing and appending in drawing order keeps the moved graphs' order among
			// themselves: A,B,C,D with B and D selected becomes A,C,B,D.
			ArrayList changed = BeginChange(typeof(GraphBase));
			foreach(GraphBase graph in changed)
			{
				graphs.Remove(graph);
				graphs.Add(graph);
			}
			EndChange(changed);
		}

		public void SetSendToBack()
		{
			// The i-th selected graph goes to index i, keeping their order: A,B,C,D with B and D
			// selected gives B,A,C,D and then B,D,A,C.
			ArrayList changed = BeginChange(typeof(GraphBase));
			for(int i = 0; i < changed.Count; i++)
			{
				graphs.Remove((GraphBase)changed[i]);
				graphs.Insert(i, (GraphBase)changed[i]);
			}
			EndChange(changed);
		}

		/// <summary>
		/// No undo snapshot and nothing sent, unlike DeleteSelected.
		/// </summary>
		public void ClearGraphList()
		{
			graphs.Clear();
			selection.Clear();
			Invalidate();
		}

		public void Undo()
		{
			if(undoStack.Count == 0)
			{
				return;
			}
			// The popped snapshot replaces the list; graphs that existed then keep their Ids, so
			// they stay selected. The entry is gone afterwards, so an undo cannot be redone.
			ReplaceGraphs(FromBytes(undoStack.Pop()));
			OnUndoEnabled();
			// The whole restored list is sent so the other whiteboards show the same state.
			SendMessage(MESSAGE_GRAPHS, graphs);
			Invalidate();
		}

		public void CopyToClipboard()
		{
			GraphList copy = new GraphList();
			foreach(GraphBase graph in SelectedGraphs(typeof(GraphBase)))
			{
				copy.Add(graph);
			}
			if(copy.Count == 0)
			{
				return;
			}
			// The serialize round trip stores a deep copy, so later edits of the selected graphs
			// do not reach what is pasted.
			Clipboard.SetDataObject(new DataObject(CLIPBOARD_FORMAT, FromBytes(ToBytes(copy))));
			if(PasteEnabled != null)
			{
				PasteEnabled(true);
			}
		}

		public void CutToClipboard()
		{
			CopyToClipboard();
			DeleteSelected();
		}

		public void PasteFromClipboard()
		{
			IDataObject data = Clipboard.GetDataObject();
			if(data == null || data.GetDataPresent(CLIPBOARD_FORMAT) == false)
			{
				return;
			}
			// Copied again so every paste yields new objects. Each gets a new Id below, so it is
			// neither confused with its source in the selection nor on the other whiteboards.
			GraphList pasted = FromBytes(ToBytes((GraphList)data.GetData(CLIPBOARD_FORMAT)));
			// Snapshot before adding, so Undo removes the whole paste; the pasted graphs then
			// become the selection.
			PushUndo();
			selection.Clear();
			foreach(GraphBase graph in pasted)
			{
				graph.Id = Guid.NewGuid();
				graph.Move(PASTE_OFFSET, PASTE_OFFSET);
				graphs.Add(graph);
				selection.Add(graph.Id);
			}
			SendMessage(MESSAGE_GRAPHS, graphs);
			Invalidate();
		}

		/// <summary>The clipboard changed: tell whether graphs can be pasted, and take a bitmap as background when asked to.</summary>
		public void ClipboardChanged()
		{
			IDataObject data = Clipboard.GetDataObject();
			if(PasteEnabled != null)
			{
				// PasteEnabled answers for this canvas's own format only; a bitmap on the
				// clipboard does not enable paste.
				PasteEnabled(data != null && data.GetDataPresent(CLIPBOARD_FORMAT));
			}
			if(IsAutoPaste && data != null && data.GetDataPresent(DataFormats.Bitmap))
			{
				// With auto-paste the clipboard bitmap becomes the background and is sent to the
				// session at once.
				SetBackgroundImage((Bitmap)data.GetData(DataFormats.Bitmap), true, true);
			}
		}

		/// <summary>
		/// Public so the canvas's key handling can also be wired to another control's KeyDown.
		/// Delete needs no Ctrl; e.Handled is set only for the keys handled here, so other keys
		/// keep their normal processing.
		/// </summary>
		public void OnKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
			{
				DeleteSelected();
			}
			else if(e.Control && e.KeyCode == Keys.Z)
			{
				Undo();
			}
			else if(e.Control && e.KeyCode == Keys.X)
			{
				CutToClipboard();
			}
			else if(e.Control && e.KeyCode == Keys.C)
			{
				CopyToClipboard();
			}
			else if(e.Control && e.KeyCode == Keys.V)
			{
				PasteFromClipboard();
			}
			else if(e.Control && e.KeyCode == Keys.A)
			{
				SelectAll();
			}
			else
			{
				return;
			}
			e.Handled = true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			OnKeyDown(this, e);
		}
		#endregion

		#region Session
		/// <summary>Sends every graph and the background to the session.</summary>
		public void SendAll()
		{
			// Two messages, graphs first. The background is sent even when null, so the receiver
			// clears its own.
			SendMessage(MESSAGE_GRAPHS, graphs);
			SendMessage(MESSAGE_BACKGROUND, backgroundImage);
		}

		/// <summary>Applies what another whiteboard sent: a new graph or a GraphChanged message. Nothing is sent back.</summary>
		public void Received(object data)
		{
			// A lone graph is the counterpart of GraphAdded and is appended. Anything else is
			// taken as an ArrayList with its name first; unknown names change nothing but still
			// set ReceivedStatus and repaint. Received changes take no undo snapshot.
			GraphBase graph = data as GraphBase;
			if(graph != null)
			{
				graphs.Add(graph);
			}
			else
			{
				ArrayList message = (ArrayList)data;
				if((string)message[0] == MESSAGE_GRAPHS)
				{
					// Local selection is kept for Ids the received list still contains.
					ReplaceGraphs((GraphList)message[1]);
				}
				else if((string)message[0] == MESSAGE_BACKGROUND)
				{
					backgroundImage = (Bitmap)message[1];
				}
			}
			ReceivedStatus = true;
			Invalidate();
		}

		private void SendMessage(string name, object data)
		{
			// The data object goes into the message as it is, so the current graphs object itself
			// is handed to the handler.
			if(Connected && GraphChanged != null)
			{
				ArrayList message = new ArrayList();
				message.Add(name);
				message.Add(data);
				GraphChanged(message);
			}
		}
		#endregion

		#region Changes and undo
		private void AddGraph(GraphBase graph)
		{
			// Snapshot before adding, so Undo removes the graph; peers get only the new graph, not
			// the whole list.
			PushUndo();
			graphs.Add(graph);
			Invalidate();
			if(Connected && GraphAdded != null)
			{
				GraphAdded(graph);
			}
		}

		private delegate void GraphChange(GraphBase graph);

		/// <summary>Changes the selected graphs of a kind (the right-clicked one) and tells the session.</summary>
		private void ChangeSelected(Type type, GraphChange change)
		{
			ArrayList changed = BeginChange(type);
			foreach(GraphBase graph in changed)
			{
				change(graph);
			}
			EndChange(changed);
		}

		/// <summary>The selected graphs of a kind, in drawing order; when there are any, the state before the change can be undone.</summary>
		private ArrayList BeginChange(Type type)
		{
			// BeginChange and EndChange act only when something matched: with an empty result
			// there is no snapshot, no send and no repaint.
			ArrayList changed = SelectedGraphs(type);
			if(changed.Count > 0)
			{
				PushUndo();
			}
			return changed;
		}

		private void EndChange(ArrayList changed)
		{
			if(changed.Count > 0)
			{
				SendMessage(MESSAGE_GRAPHS, graphs);
				Invalidate();
			}
		}

		private ArrayList SelectedGraphs(Type type)
		{
			ArrayList selected = new ArrayList();
			// Walks graphs rather than selection, so the result is in drawing order, which
			// SetBringToFront and SetSendToBack rely on. The type filter, e.g. typeof(TextGraph),
			// leaves out other kinds.
			foreach(GraphBase graph in graphs)
			{
				if(selection.Contains(graph.Id) && type.IsInstanceOfType(graph))
				{
					selected.Add(graph);
				}
			}
			return selected;
		}

		/// <summary>Takes another state of the graphs; graphs that are gone drop out of the selection.</summary>
		private void ReplaceGraphs(GraphList list)
		{
			// The given list itself becomes the canvas's list; each selected Id is looked up in it
			// and removed when absent.
			graphs = list;
			selection.RemoveAll(delegate(Guid id) { return Find(id) == null; });
		}

		private GraphBase Find(Guid id)
		{
			return graphs.Find(delegate(GraphBase graph) { return graph.Id == id; });
		}

		private void PushUndo()
		{
			undoStack.Push(ToBytes(graphs));
			OnUndoEnabled();
		}

		private void OnUndoEnabled()
		{
			if(UndoEnabled != null)
			{
				UndoEnabled(undoStack.Count > 0);
			}
		}

		private static byte[] ToBytes(GraphList list)
		{
			using(MemoryStream stream = new MemoryStream())
			{
				// The whole object graph is serialized, bitmaps of pictures and pointers included,
				// so every snapshot copies the images too.
				new BinaryFormatter().Serialize(stream, list);
				return stream.ToArray();
			}
		}

		private static GraphList FromBytes(byte[] bytes)
		{
			using(MemoryStream stream = new MemoryStream(bytes))
			{
				return (GraphList)new BinaryFormatter().Deserialize(stream);
			}
		}
		#endregion

		#region Mouse
		/// <summary>The topmost graph under the point, or null.</summary>
		public GraphBase GraphAt(Point point)
		{
			// From the end, because the last graph is drawn last and so lies on top; of a
			// rectangle drawn over an ellipse, a point inside both returns the rectangle.
			for(int i = graphs.Count - 1; i >= 0; i--)
			{
				if(graphs[i].HitTest(point))
				{
					return graphs[i];
				}
			}
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			CommitText();
			GraphBase hit = GraphAt(e.Location);
			if(e.Button == MouseButtons.Right)
			{
				// The right-clicked graph alone becomes the selection, so the menu's changes with
				// forNewGraphs false touch only it; a click on empty canvas leaves the selection
				// empty and asks for menu 0.
				selection.Clear();
				IsRightMouseDown = hit != null;
				int whichMenu = 0;
				if(hit != null)
				{
					selection.Add(hit.Id);
					// PointerGraph is tested before PictureGraph because it derives from it. The
					// menus are 2 pointer, 1 picture, 3 text and 4 any other graph.
					whichMenu = hit is PointerGraph ? 2 : hit is PictureGraph ? 1 : hit is TextGraph ? 3 : 4;
				}
				Invalidate();
				if(ShowContextMenu != null)
				{
					ShowContextMenu(whichMenu, e.Location);
				}
				return;
			}
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			// Focus so the keyboard shortcuts reach this control after drawing.
			Focus();
			IsRightMouseDown = false;
			mouseDownPoint = lastPoint = e.Location;
			switch(activeUtil)
			{
				case UtilType.Select:
					if(hit == null)
					{
						UnSelectAll();
						break;
					}
					// Pressing a graph that is already selected keeps the whole selection, so all
					// selected graphs move together; otherwise the pressed graph alone is
					// selected.
					if(selection.Contains(hit.Id) == false)
					{
						selection.Clear();
						selection.Add(hit.Id);
					}
					moving = true;
					moveUndo = ToBytes(graphs);
					Invalidate();
					break;
				case UtilType.Text:
					OpenTextBox(e.Location);
					break;
				case UtilType.Pointer:
					PointerGraph pointer = new PointerGraph();
					pointer.Image = new Bitmap(pointerImage);
					pointer.Location = e.Location;
					// A pointer is complete on the press; no drag follows and newGraph stays null.
					AddGraph(pointer);
					break;
				case UtilType.Freehand:
					FreehandGraph freehand = new FreehandGraph();
					freehand.Points.Add(e.Location);
					newGraph = freehand;
					break;
				default:
					// The remaining four tools; each starts as a zero-size shape whose End follows
					// the mouse.
					ShapeGraph shape = activeUtil == UtilType.Line ? new LineGraph() : activeUtil == UtilType.Arrow ? new ArrowGraph() : activeUtil == UtilType.Rectangle ? (ShapeGraph)new RectangleGraph() : new EllipseGraph();
					shape.Start = shape.End = e.Location;
					newGraph = shape;
					break;
			}
			// Only Freehand and the shapes set newGraph, and only these take the pen colour and
			// width here; text takes the colour from its box.
			if(newGraph != null)
			{
				newGraph.Color = penColor;
				newGraph.Width = penWidth;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// While a button is down the cursor is kept inside OwnerBounds (Mono's Cursor.Clip does nothing);
			// bounds taken while the mouse was captured have no size (Mono's Cursor.Clip then reads empty) and keep nothing
			Point cursor = Cursor.Position;
			// Right and Bottom are exclusive, hence the -1. Example: bounds (100,100,300,200) and
			// cursor at (50,500) gives X = max(100, min(399, 50)) = 100 and Y = max(100, min(299,
			// 500)) = 299, so (100,299).
			if(e.Button != MouseButtons.None && OwnerBounds.Width > 0 && OwnerBounds.Height > 0 && OwnerBounds.Contains(cursor) == false)
			{
				Cursor.Position = new Point(Math.Max(OwnerBounds.Left, Math.Min(OwnerBounds.Right - 1, cursor.X)), Math.Max(OwnerBounds.Top, Math.Min(OwnerBounds.Bottom - 1, cursor.Y)));
			}
			if(moving)
			{
				foreach(GraphBase graph in SelectedGraphs(typeof(GraphBase)))
				{
					// Shifts by the step since the last event; lastPoint is updated at the end of
					// this method.
					graph.Move(e.X - lastPoint.X, e.Y - lastPoint.Y);
				}
				Invalidate();
			}
			else if(newGraph is FreehandGraph)
			{
				((FreehandGraph)newGraph).Points.Add(e.Location);
				Invalidate();
			}
			else if(newGraph != null)
			{
				((ShapeGraph)newGraph).End = e.Location;
				Invalidate();
			}
			lastPoint = e.Location;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			// The release point counts as a last move: it applies the final step of a move, sets a
			// shape's End, adds a freehand point and clamps the cursor.
			OnMouseMove(e);
			// A drag that ends exactly where it started counts as no move: no undo entry, nothing
			// sent.
			if(moving && e.Location != mouseDownPoint)
			{
				undoStack.Push(moveUndo);
				OnUndoEnabled();
				SendMessage(MESSAGE_GRAPHS, graphs);
			}
			moving = false;
			GraphBase finished = newGraph;
			newGraph = null;
			// A click without a drag gives zero-size bounds and is dropped, as is a one-point
			// stroke; a horizontal line has height 0 but width above 0 and is kept.
			if(finished != null && finished.Bounds.Width + finished.Bounds.Height > 0)
			{
				AddGraph(finished);
			}
			Invalidate();
		}
		#endregion

		#region Text box
		private void OpenTextBox(Point location)
		{
			textBox = new TextBox();
			textBox.Location = location;
			// At least 100 pixels wide, otherwise as far as the canvas's right edge.
			textBox.Width = Math.Max(100, ClientSize.Width - location.X);
			textBox.Font = new Font(fontFamily, fontSize, fontStyle);
			textBox.ForeColor = penColor;
			textBox.BorderStyle = BorderStyle.FixedSingle;
			// Enter and losing focus both commit the box.
			textBox.KeyDown += new KeyEventHandler(this.textBox_KeyDown);
			textBox.Leave += new EventHandler(this.textBox_Leave);
			Controls.Add(textBox);
			textBox.Focus();
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				CommitText();
			}
		}

		private void textBox_Leave(object sender, EventArgs e)
		{
			CommitText();
		}

		/// <summary>Turns the open edit box into a text graph; an empty box adds nothing.</summary>
		private void CommitText()
		{
			// The field is cleared before the box is removed and disposed, so any nested call,
			// such as from the box's Leave handler, stops at the null check.
			TextBox box = textBox;
			if(box == null)
			{
				return;
			}
			textBox = null;
			if(box.Text.Length > 0)
			{
				TextGraph text = new TextGraph();
				// The graph takes font, colour and place from the box, not from the current
				// defaults, so settings changed while typing do not apply to it.
				text.Location = box.Location;
				text.Text = box.Text;
				text.FontFamily = box.Font.FontFamily.Name;
				text.FontSize = box.Font.Size;
				text.FontStyle = box.Font.Style;
				text.Color = box.ForeColor;
				AddGraph(text);
			}
			Controls.Remove(box);
			box.Dispose();
			// Focus back to the canvas so its shortcuts work again.
			Focus();
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Render(e.Graphics, true);
		}

		/// <summary>Background, graphs and, with marks, the graph being drawn and the selection marks.</summary>
		private void Render(Graphics graphics, bool marks)
		{
			// Each paint clears and redraws everything: the background first, then the graphs in
			// list order, so later ones cover earlier ones. Without marks (the Drawing picture) it
			// stops after the graphs.
			graphics.Clear(BackColor);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if(backgroundImage != null)
			{
				// At its own size from the top-left corner, or stretched over the whole client
				// area.
				graphics.DrawImage(backgroundImage, fitBackgroundImageToScreen ? ClientRectangle : new Rectangle(Point.Empty, backgroundImage.Size));
			}
			foreach(GraphBase graph in graphs)
			{
				graph.Draw(graphics);
			}
			if(marks == false)
			{
				return;
			}
			if(newGraph != null)
			{
				// The graph being drawn is not in the list yet and is painted on top of all
				// others.
				newGraph.Draw(graphics);
			}
			using(Pen pen = new Pen(Color.Gray, 1))
			{
				pen.DashStyle = DashStyle.Dash;
				foreach(GraphBase graph in SelectedGraphs(typeof(GraphBase)))
				{
					// A dashed gray rectangle around OuterBounds, the same area that HitTest uses
					// for plain graphs.
					graphics.DrawRectangle(pen, graph.OuterBounds);
				}
			}
		}
		#endregion
	}
}
