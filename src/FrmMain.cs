using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using System.Drawing.Drawing2D;
using DrawControl;

namespace Whiteboard
{
	public class FrmMain : System.Windows.Forms.Form
	{
		#region delegates
		/// <summary>
		/// These delegate types let a method re-post itself through BeginInvoke when it is called
		/// off the UI thread. Each one matches the signature of the method it wraps.
		/// </summary>
		private delegate void CloseGUIDelegate();
		private delegate void delegate_RegisterClipboardViewer();
		private delegate void delegate_UnregisterClipboardViewer();
		/// <summary>
		/// Carries sender and e through BeginInvoke's object array, so the re-posted call receives
		/// the same arguments.
		/// </summary>
		private delegate void delegate_ProcessPictureFromClipboard(object sender, System.EventArgs e);
		private delegate void delegate_ProcessBackgroundFromClipboard();
		#endregion

		#region Font names
		/// <summary>
		/// These names serve both as menu captions in InitializeComponent and as the names passed
		/// to new FontFamily. A family that is not installed makes that constructor throw.
		/// </summary>
		private const string FONT_FAMILY_ARIAL = "Arial";
		private const string FONT_FAMILY_COURIERNEW = "Courier New";
		private const string FONT_FAMILY_MICROSOFTSANSSERIF = "Microsoft Sans Serif";
		private const string FONT_FAMILY_TAHOMA = "Tahoma";
		private const string FONT_FAMILY_TIMESNEWROMAN = "Times New Roman";
		private const string FONT_FAMILY_VERDANA = "Verdana";
		#endregion

		#region Events
		/// <summary>
		/// Each event below is invoked directly, with no null check, so every one needs a
		/// subscriber before it can fire. Main attaches all seven.
		/// </summary>
		public event ClientSendData ClientSendDataEvent;
		public event ClientSendObject ClientSendObjectEvent;
		public event ClientSendMessageString ClientSendMsgEvent;
		/// <summary>
		/// Raised from Load. The host is expected to answer by setting Language, which triggers
		/// localisation.
		/// </summary>
		public event ClientSendCurrentCulture ClientSendCurrentCulture;
		public event ClientSendAutoPaste ClientSendAutoPaste;
		public event ClientSendFitToScreen ClientSendFitToScreen;
		public event ClientSendClose ClientSendCloseEvent;
		#endregion

		#region Properties
		/// <summary>
		/// The setter runs Localize, which reloads resource strings and repositions the menu
		/// labels. A null value falls back to DEFAULT_LANGUAGE inside Localize.
		/// </summary>
		public string Language
		{
			get {return language;}
			set
			{
				language = value;
				Localize();
			}
		}

		/// <summary>
		/// The lock state is not stored separately; the getter reports it by reading
		/// panelMainMenu.Enabled.
		/// </summary>
		public bool LockForm
		{
			get
			{
				return !panelMainMenu.Enabled;
			}
			set
			{
				// The lock path runs only when no wait dialog is open. A true value while one is
				// open falls to the else branch: the panels become disabled through !value, but
				// the dialog is closed and IsWaitDialogOpen is cleared.
				if(value == true && IsWaitDialogOpen == false)
				{
					panelMainMenu.Enabled = !value;
					toolBar1.Enabled = !value;
					panelCanvas.Enabled = !value;

					// The wait dialog appears only when a positive byte count was announced
					// through UpComingBytSize. With 0, the form is just disabled.
					if(upComingBytSize > 0)
					{
						IsWaitDialogOpen = true;
						waitDialog = new WaitDialog(WaitDialogMessage, WaitDialogButton, upComingBytSize);
						waitDialog.Cancel += new Whiteboard.CancelHandler(this.WaitDialog_Cancel);
						// ShowDialog is modal, so this setter does not return until the dialog
						// closes. That happens either through its Cancel event or through a later
						// LockForm = false that runs on the UI thread while the dialog pumps
						// messages.
						waitDialog.ShowDialog(this);
					}
				}
				else
				{
					// Exceptions are swallowed so that unlocking during shutdown, when the dialog
					// may already be torn down, cannot abort the caller.
					try
					{
						panelMainMenu.Enabled = !value;
						toolBar1.Enabled = !value;
						panelCanvas.Enabled = !value;
						IsWaitDialogOpen = false;
						// The IsDisposed check skips a dialog that was already closed, for example
						// by its own Cancel button.
						if(waitDialog != null && waitDialog.IsDisposed == false)
						{
							waitDialog.Close();
						}
					}
					catch(Exception) {}
				}
			}
		}

		/// <summary>
		/// Cancelling the wait dialog closes the whole form, which runs FrmMain_Closing and its
		/// teardown.
		/// </summary>
		private void WaitDialog_Cancel()
		{
			this.Close();
		}

		/// <summary>
		/// Byte count shown by the wait dialog. It has to be set before LockForm = true for a
		/// dialog to appear at all.
		/// </summary>
		public int UpComingBytSize
		{
			get {return upComingBytSize;}
			set {upComingBytSize=value;}
		}

		/// <summary>
		/// The flag is kept here and also pushed into the canvas, so both stay in step when set
		/// through this property.
		/// </summary>
		public bool FitBackgroundImageToScreen
		{
			get { return m_FitToScreen; }
			set 
			{
				m_FitToScreen = value;
				canvas.FitBackgroundImageToScreen = value;
			}
		}

		/// <summary>
		/// Save(false) reports success without touching anything. Save(true) always asks for a file
		/// name. It returns false when the user cancels the dialog or the write throws.
		/// </summary>
		public bool Save(bool blSave)
		{
			if(!blSave)
				return true;
			else
				return SaveDocument(SaveType.SaveAs);
		}

		/// <summary>
		/// Setting this also drives canvas.IsAutoPaste. The Automatically menu item writes
		/// canvas.IsAutoPaste directly, so the getter reflects only the last value set through this
		/// property.
		/// </summary>
		public bool AutoPaste
		{
			get { return m_AutoPaste; }
			set 
			{
				m_AutoPaste = value;
				canvas.IsAutoPaste = value; 
			}
		}

		/// <summary>
		/// Set to true by the close button, the Exit menu item and FrmMain_Closing.
		/// </summary>
		public bool IsRequestingClose
		{
			get { return isRequestingClose; }
			set { isRequestingClose = value; }
		}
		#endregion

		#region Variables

		#region Texts
		// Resource Id for the Local Files
		private string resourceName = "StudyLocalization";

		// File ending validator for insert from file funktion
		private string FileFilterInsertFromFile = "Picture files (*.bmp; *.gif; *.jpg; *.png; *.tif; *.tiff; *.ico)|*.bmp;*.gif;*.jpg;*.png;*.tif;*.tiff;*ico";

		// Texts
		private string FileFilterPicture	= "Bitmap (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tiff)|*.tiff|PNG (*.PNG)|*.PNG";
		/// <summary>
		/// These defaults apply until LocalizeUITexts runs successfully. It then overwrites each
		/// one with its resource string, or with a literal fallback when the key is missing.
		/// </summary>
		private string FileFilterProject	= "PRIDELIO Whiteboard Project (*.swb)|*.swb";
		/// <summary>
		/// File &gt; New assigns this name to filePath. Because no file with that name exists, the
		/// next plain Save drops through to the Save As dialog.
		/// </summary>
		private string FileDefaultName		= "untitled";
		private string FileSaveName			= "filename";
		/// <summary>
		/// The unsaved-changes prompt is built as FileModifiedMessage1 + " " + filePath +
		/// FileModifiedMessage2.
		/// </summary>
		private string FileModifiedMessage1 = "Save changes to";
		private string FileModifiedMessage2 = "?";
		private string WaitDialogMessage	= "Loading...";
		private string WaitDialogButton		= "Cancel";
		#endregion

		/// <summary>
		/// Created by setLocalCulture and null until then. getLocalizedText catches the resulting
		/// exception and returns null.
		/// </summary>
		private ResourceManager resourceManager;
		private string language;
		private const string DEFAULT_LANGUAGE = "en";

		/// <summary>
		/// Loop condition for TitleCheckerThread. FrmMain_Closing clears it before joining the
		/// thread.
		/// </summary>
		private bool bTitleCheckerRun = true;

		/// <summary>
		/// Forty colours, shown as five columns of eight in the colour menu. ClickColorItems uses
		/// one menu index for both this array and imageListColors, so the two stay in step only if
		/// they have the same order and count.
		/// </summary>
		private Color[] colors = new Color[]
		{Color.FromArgb(0,0,0),//0
			Color.FromArgb(153,51,0),
			Color.FromArgb(51,51,0),
			Color.FromArgb(0,51,0),
			Color.FromArgb(0,51,102),
			Color.FromArgb(0,0,128),
			Color.FromArgb(51,51,153),
			Color.FromArgb(51,51,51),//7
			Color.FromArgb(128, 0, 0),	
			Color.FromArgb(255,102,0),
			Color.FromArgb(128,128,0),
			Color.FromArgb(0,128,0),
			Color.FromArgb(0,128,128),
			Color.FromArgb(0,0,255),
			Color.FromArgb(102,102,153),
			Color.FromArgb(128,128,128),//15
			Color.FromArgb(255,0,0),
			Color.FromArgb(255,153,0),
			Color.FromArgb(153,204,0),
			Color.FromArgb(51,153,102),
			Color.FromArgb(51,204,204),
			Color.FromArgb(51,102,255),
			Color.FromArgb(128,0,128),
			Color.FromArgb(153,153,153),//23
			Color.FromArgb(255,0,255),
			Color.FromArgb(255,204,0),
			Color.FromArgb(255,255,0),
			Color.FromArgb(0,255,0),
			Color.FromArgb(0,255,255),
			Color.FromArgb(0,204,255),
			Color.FromArgb(153,51,102),
			Color.FromArgb(192,192,192),//31
			Color.FromArgb(255,153,204),
			Color.FromArgb(255,204,153),
			Color.FromArgb(255,255,153),
			Color.FromArgb(204,255,204),
			Color.FromArgb(204,255,255),
			Color.FromArgb(153,204,255),
			Color.FromArgb(204,153,255),
			Color.FromArgb(255,255,255)//39
		};
		// Serialize Process threads from clipboard
		private Thread m_cProcessThread;
		
		#region Rounded form path, kept while the form keeps its size
		/// <summary>
		/// Cache for GetGraphicsPathRoundedEdges. While the form keeps its size, OnPaint reuses the
		/// path instead of rebuilding it.
		/// </summary>
		private RectangleF? prevRectGraphPath;
		private GraphicsPath prevGraphPath;
		#endregion
		#endregion

		#region DLLImport
		/// <summary>
		/// Win32 clipboard viewer chain. SetClipboardViewer adds this window and returns the handle
		/// of the next viewer, which this window must then forward messages to.
		/// </summary>
		[DllImport("User32.dll",CharSet = CharSet.Auto)]
		public static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);
		[DllImport("gdi32.dll")]
		private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);
		[DllImport("User32.dll",CharSet = CharSet.Auto)]
		public static extern bool ChangeClipboardChain(IntPtr hWndRemove, IntPtr hWndNewNext);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
		#endregion
		#region ClipBoard Messages
		/// <summary>
		/// Win32 clipboard notifications: WM_DRAWCLIPBOARD arrives when the clipboard contents
		/// change, and WM_CHANGECBCHAIN when a viewer leaves the chain.
		/// </summary>
		private const int WM_DRAWCLIPBOARD = 0x308;
		private const int WM_CHANGECBCHAIN = 0x30D;
		#endregion
		#region Control messages
		/// <summary>
		/// Window messages that WndProc picks out by number.
		/// </summary>
		private const int WM_DESTROY = 0x2;
		private const int WM_QUERYENDSESSION = 0x11;
		#endregion

		#region Form Variables
		/// <summary>
		/// Next window in the clipboard chain. It is set when registering, replaced on
		/// WM_CHANGECBCHAIN, and handed back to the chain when unregistering.
		/// </summary>
		private IntPtr ClipboardViewerNext;
		private bool IsWaitDialogOpen = false;
		/// <summary>
		/// True between a mouse-down and mouse-up on the title bar panel or logo. While it is set,
		/// MouseMove drags the form.
		/// </summary>
		private bool formMovable = false;
		/// <summary>
		/// Becomes true only while an edge panel is dragged with the left button, and is cleared on
		/// mouse-up.
		/// </summary>
		private bool formResizeable = false;
		/// <summary>
		/// Grab point in the pressed control's own coordinates. Moving and resizing both use it as
		/// the origin for their deltas.
		/// </summary>
		private Point mouseDownPoint;
		private System.Windows.Forms.MenuItem mnuItemSessionInteractive;
		#endregion
		private Panel panelControlBox;
		private PictureBox pictureBoxLogo;
		private PictureBox pictureBoxMinimize;
		private PictureBox pictureBoxMaximize;
		private PictureBox pictureBoxClose;
		private ToolTip controlBoxToolTips;
		private Panel panelMainMenu;
		private System.Windows.Forms.MenuItem mnuItemSessionFollow;
		#region ContextMenu Labels
		private Label lFile;
		#endregion
		#region MenuItems
		private ContextMenu contextMenuFile;
		private System.Windows.Forms.MenuItem mnuItemFileNew;
		private System.Windows.Forms.MenuItem mnuItemFileOpen;
		private System.Windows.Forms.MenuItem mnuItemFileSeparator1;
		private System.Windows.Forms.MenuItem mnuItemFileSave;
		private System.Windows.Forms.MenuItem mnuItemFileSaveAs;
		private System.Windows.Forms.MenuItem mnuItemFileSaveAsProject;
		private System.Windows.Forms.MenuItem mnuItemFileSaveAsPicture;
		private System.Windows.Forms.MenuItem mnuItemFileSeparator;
		private System.Windows.Forms.MenuItem mnuItemFileExit;
		private System.Windows.Forms.MenuItem mnuItemBackgroundFromFile;
		private Label lEdit;
		private Label lInsert;
		private Label lOptions;
		private ContextMenu contextMenuEdit;
		private ContextMenu contextMenuUndo;
		private ContextMenu contextMenuInsert;
		private ContextMenu contextMenuBackground;
		private System.Windows.Forms.MenuItem mnuItemUndo;
		private System.Windows.Forms.MenuItem mnuItemEditCut;
		private System.Windows.Forms.MenuItem mnuItemEditCopy;
		private System.Windows.Forms.MenuItem mnuItemEditPaste;
		private System.Windows.Forms.MenuItem mnuItemEditDelete;
		private System.Windows.Forms.MenuItem mnuItemEditSeparator;
		private System.Windows.Forms.MenuItem mnuItemEditBringToFront;
		private System.Windows.Forms.MenuItem mnuItemEditSendToBack;
		private System.Windows.Forms.MenuItem mnuItemSeparator1;
		private System.Windows.Forms.MenuItem mnuItemEditSelectAll;
		private System.Windows.Forms.MenuItem mnuItemInsertPicture;
		private System.Windows.Forms.MenuItem mnuItemInsertPictureFromFile;
		private System.Windows.Forms.MenuItem mnuItemInsertPictureFromClipboard;
		private System.Windows.Forms.MenuItem mnuItemBackgroundFromClipboard;
		private System.Windows.Forms.MenuItem mnuItemBackgroundClear;
		private System.Windows.Forms.MenuItem mnuItemBackground;
		private System.Windows.Forms.MenuItem mnuItemBackgroundSeparator;
		private System.Windows.Forms.MenuItem mnuItemBackgroundAutomatically;
		#endregion
		private Panel panelToolBar;
		private ToolBar toolBar1;
		private ToolBarButton tbSelect;
		private ToolBarButton tbSeparator1;
		private ToolBarButton tbLine;
		private ToolBarButton tbArrow;
		private ToolBarButton tbRectangle;
		private ToolBarButton tbEllipse;
		private ToolBarButton tbFreeHand;
		private ToolBarButton tbSeparator2;
		private ToolBarButton tbText;
		private ContextMenu contextMenuSession;
		private ContextMenu contextMenuColor;
		private ContextMenu contextMenuColors;
		private System.Windows.Forms.MenuItem mnuItemColor;
		#region ContextMenus
		/// <summary>
		/// Holds the single merged menu currently built for Edit, Options or a canvas right-click.
		/// It is disposed before a new one is built, so only one exists at a time.
		/// </summary>
		private ContextMenu currentMergeMenu;
		ContextMenu contextMenuWidth;
		private System.Windows.Forms.MenuItem mnuItemWidth;
		private ContextMenu contextMenuPaste;
		private ContextMenu contextMenuText;
		#region MenuItems
		private System.Windows.Forms.MenuItem mnuItemText;
		private System.Windows.Forms.MenuItem mnuItemTextFont;
		private System.Windows.Forms.MenuItem mnuItemFontFamilyArial;
		private System.Windows.Forms.MenuItem mnuItemFontFamilyCourierNew;
		private System.Windows.Forms.MenuItem mnuItemFontFamilyMSSansSerif;
		private System.Windows.Forms.MenuItem mnuItemFontFamilyTahoma;
		private System.Windows.Forms.MenuItem mnuItemFontFamilyTimesNewRoman;
		private System.Windows.Forms.MenuItem mnuItemFontFamilyVerdana;
		private System.Windows.Forms.MenuItem mnuItemTextSize;
		private System.Windows.Forms.MenuItem mnuItemFontSize8;
		private System.Windows.Forms.MenuItem mnuItemFontSize10;
		private System.Windows.Forms.MenuItem mnuItemFontSize12;
		private System.Windows.Forms.MenuItem mnuItemFontSize14;
		private System.Windows.Forms.MenuItem mnuItemFontSize16;
		private System.Windows.Forms.MenuItem mnuItemTextStyle;
		private System.Windows.Forms.MenuItem mnuItemFontStyleBold;
		private System.Windows.Forms.MenuItem mnuItemFontStyleItalic;
		private System.Windows.Forms.MenuItem mnuItemFontStyleRegular;
		private System.Windows.Forms.MenuItem mnuItemFontStyleStrikeout;
		private System.Windows.Forms.MenuItem mnuItemFontStyleUnderline;
		#endregion
		private System.Windows.Forms.MenuItem mnuItemPaste;
		private ContextMenu contextMenuPointerChange;
		private System.Windows.Forms.MenuItem mnuItemPointerChange;
		private ContextMenu contextMenuPointer;
		private System.Windows.Forms.MenuItem mnuItemSeparator;
		private ContextMenu contextMenuSeparator;
		#endregion
		private Label lSession;
		private ToolBarButton tbPointer;
		private Panel panelCanvas;
		private ToolBarButton tbShowGraphicList;
		#region Canvas
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent. WndProc sets it to null
		/// on WM_QUERYENDSESSION.
		/// </summary>
		private DrawControl.Canvas		canvas;
		#endregion
		#region Resize formvariables
		private Panel panelRight;
		private Panel panelCorner;
		private Panel panelBottom;
		#endregion
		private ImageList imageListMinimize;
		private ImageList imageListMaximize;
		private ImageList imageListRestore;
		private ImageList imageListClose;
		private ImageList imageListToolBarIcons;
		private ImageList imageListPointers16;
		private ToolBarButton tbSeparator3;
		private ToolBarButton tbColor;
		private ImageList imageListColors;
		private ToolBarButton tbWidth;
		private ContextMenu contextMenuWidths;
		private ImageList imageListWidths;
		private ImageList imageListPointers;
		private OpenFileDialog openFileDialog1;
		private SaveFileDialog saveFileDialog1;
		private Whiteboard.WaitDialog waitDialog;
		private System.ComponentModel.IContainer components;

		#region Full Constructor
		/// <summary>
		/// Builds the controls, hosts the canvas in panelCanvas and starts the title-polling
		/// thread.
		/// </summary>
		public FrmMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The canvas is created after InitializeComponent because panelCanvas must already
			// exist to take it as a child.
			canvas = new DrawControl.Canvas();
			canvas.GraphAdded += new DrawControl.GraphAddedHandler(this.canvas_GraphAdded);
			canvas.GraphChanged += new DrawControl.GraphChangedHandler(this.canvas_GraphChanged);
			canvas.PasteEnabled += new DrawControl.PasteEnabledHandler(this.canvas_PasteEnabled);
			canvas.ShowContextMenu += new DrawControl.ContextMenuColorAndWidthHandler(this.canvas_ShowContextMenu);
			canvas.UndoEnabled += new DrawControl.UndoEnabledHandler(this.canvas_UndoEnabled);
			panelCanvas.Controls.Add(canvas);

			// Field initializers run before this body, so m_FitToScreen is already false here even
			// though it is declared further down.
			canvas.FitBackgroundImageToScreen = m_FitToScreen;
			// Create the Thread to check caption names from the parent form
			titleCheckerThread = new System.Threading.Thread(new System.Threading.ThreadStart(TitleCheckerThread));
			// As a background thread, it cannot keep the process alive if FrmMain_Closing never
			// joins it.
			titleCheckerThread.IsBackground = true;
			titleCheckerThread.Start();
		}
		#endregion
		private System.Windows.Forms.Label nameLabel;
		/// <summary>
		/// Declared after the constructor, but their initializers run before the constructor body.
		/// </summary>
		private bool m_FitToScreen = false;
		/// <summary>
		/// Null until New, Open or a Save As sets it, so the unsaved-changes prompt shows an empty
		/// name before then.
		/// </summary>
		private string filePath;
		private int upComingBytSize = 0;
		private bool m_AutoPaste = false;
		private bool isRequestingClose = false;
		/// <summary>
		/// Polls the window title once a second; see TitleCheckerThread.
		/// </summary>
		private System.Threading.Thread titleCheckerThread;

		#region Dispose
		/// <summary>
		/// Disposes the designer component container, which owns the image lists, before the base
		/// form disposes its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Main
		/// <summary>
		/// Stand-alone entry point. The handlers below answer the form's requests in place of a
		/// host.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Visual styles must be enabled before the first control is created, which happens in
			// the FrmMain constructor.
			Application.EnableVisualStyles();
			Application.DoEvents();
			// Alone, no host answers the form: no session is joined, so sends go nowhere
			FrmMain form = new FrmMain();
			// Runs synchronously inside Load, so Localize completes before Load continues with
			// SetControlPositions.
			form.ClientSendCurrentCulture += delegate { form.Language = CultureInfo.CurrentUICulture.Name; };
			// The auto-paste and fit-to-screen requests are both answered with false.
			form.ClientSendAutoPaste += delegate { form.AutoPaste = false; };
			form.ClientSendFitToScreen += delegate { form.FitBackgroundImageToScreen = false; };
			// The close button and Exit raise this event. Closing here runs FrmMain_Closing.
			form.ClientSendCloseEvent += delegate { form.Close(); };
			form.ClientSendMsgEvent += delegate(string message) { Console.WriteLine(message); };
			// Graph objects and change lists raised by the canvas are discarded when no host is
			// present.
			form.ClientSendObjectEvent += delegate {};
			form.ClientSendDataEvent += delegate {};
			// Shows the form and runs the message loop until the form closes.
			Application.Run(form);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbSelect = new System.Windows.Forms.ToolBarButton();
			this.tbSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.tbLine = new System.Windows.Forms.ToolBarButton();
			this.tbArrow = new System.Windows.Forms.ToolBarButton();
			this.tbRectangle = new System.Windows.Forms.ToolBarButton();
			this.tbEllipse = new System.Windows.Forms.ToolBarButton();
			this.tbFreeHand = new System.Windows.Forms.ToolBarButton();
			this.tbSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.tbText = new System.Windows.Forms.ToolBarButton();
			this.tbPointer = new System.Windows.Forms.ToolBarButton();
			this.contextMenuPointer = new System.Windows.Forms.ContextMenu();
			this.tbShowGraphicList = new System.Windows.Forms.ToolBarButton();
			this.tbSeparator3 = new System.Windows.Forms.ToolBarButton();
			this.tbColor = new System.Windows.Forms.ToolBarButton();
			this.contextMenuColors = new System.Windows.Forms.ContextMenu();
			this.tbWidth = new System.Windows.Forms.ToolBarButton();
			this.contextMenuWidths = new System.Windows.Forms.ContextMenu();
			this.imageListToolBarIcons = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.contextMenuColor = new System.Windows.Forms.ContextMenu();
			this.mnuItemColor = new System.Windows.Forms.MenuItem();
			this.contextMenuText = new System.Windows.Forms.ContextMenu();
			this.mnuItemText = new System.Windows.Forms.MenuItem();
			this.mnuItemTextFont = new System.Windows.Forms.MenuItem();
			this.mnuItemFontFamilyArial = new System.Windows.Forms.MenuItem();
			this.mnuItemFontFamilyCourierNew = new System.Windows.Forms.MenuItem();
			this.mnuItemFontFamilyMSSansSerif = new System.Windows.Forms.MenuItem();
			this.mnuItemFontFamilyTahoma = new System.Windows.Forms.MenuItem();
			this.mnuItemFontFamilyTimesNewRoman = new System.Windows.Forms.MenuItem();
			this.mnuItemFontFamilyVerdana = new System.Windows.Forms.MenuItem();
			this.mnuItemTextSize = new System.Windows.Forms.MenuItem();
			this.mnuItemFontSize8 = new System.Windows.Forms.MenuItem();
			this.mnuItemFontSize10 = new System.Windows.Forms.MenuItem();
			this.mnuItemFontSize12 = new System.Windows.Forms.MenuItem();
			this.mnuItemFontSize14 = new System.Windows.Forms.MenuItem();
			this.mnuItemFontSize16 = new System.Windows.Forms.MenuItem();
			this.mnuItemTextStyle = new System.Windows.Forms.MenuItem();
			this.mnuItemFontStyleBold = new System.Windows.Forms.MenuItem();
			this.mnuItemFontStyleItalic = new System.Windows.Forms.MenuItem();
			this.mnuItemFontStyleRegular = new System.Windows.Forms.MenuItem();
			this.mnuItemFontStyleStrikeout = new System.Windows.Forms.MenuItem();
			this.mnuItemFontStyleUnderline = new System.Windows.Forms.MenuItem();
			this.panelControlBox = new System.Windows.Forms.Panel();
			this.nameLabel = new System.Windows.Forms.Label();
			this.pictureBoxClose = new System.Windows.Forms.PictureBox();
			this.pictureBoxMaximize = new System.Windows.Forms.PictureBox();
			this.pictureBoxMinimize = new System.Windows.Forms.PictureBox();
			this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
			this.imageListMinimize = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuFile = new System.Windows.Forms.ContextMenu();
			this.mnuItemFileNew = new System.Windows.Forms.MenuItem();
			this.mnuItemFileOpen = new System.Windows.Forms.MenuItem();
			this.mnuItemFileSeparator1 = new System.Windows.Forms.MenuItem();
			this.mnuItemFileSave = new System.Windows.Forms.MenuItem();
			this.mnuItemFileSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuItemFileSaveAsProject = new System.Windows.Forms.MenuItem();
			this.mnuItemFileSaveAsPicture = new System.Windows.Forms.MenuItem();
			this.mnuItemFileSeparator = new System.Windows.Forms.MenuItem();
			this.mnuItemFileExit = new System.Windows.Forms.MenuItem();
			this.panelToolBar = new System.Windows.Forms.Panel();
			this.panelCanvas = new System.Windows.Forms.Panel();
			this.imageListPointers = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuEdit = new System.Windows.Forms.ContextMenu();
			this.mnuItemEditCut = new System.Windows.Forms.MenuItem();
			this.mnuItemEditCopy = new System.Windows.Forms.MenuItem();
			this.mnuItemEditPaste = new System.Windows.Forms.MenuItem();
			this.mnuItemEditDelete = new System.Windows.Forms.MenuItem();
			this.mnuItemEditSeparator = new System.Windows.Forms.MenuItem();
			this.mnuItemEditBringToFront = new System.Windows.Forms.MenuItem();
			this.mnuItemEditSendToBack = new System.Windows.Forms.MenuItem();
			this.mnuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.mnuItemEditSelectAll = new System.Windows.Forms.MenuItem();
			this.contextMenuInsert = new System.Windows.Forms.ContextMenu();
			this.mnuItemInsertPicture = new System.Windows.Forms.MenuItem();
			this.mnuItemInsertPictureFromFile = new System.Windows.Forms.MenuItem();
			this.mnuItemInsertPictureFromClipboard = new System.Windows.Forms.MenuItem();
			this.contextMenuBackground = new System.Windows.Forms.ContextMenu();
			this.mnuItemBackground = new System.Windows.Forms.MenuItem();
			this.mnuItemBackgroundFromFile = new System.Windows.Forms.MenuItem();
			this.mnuItemBackgroundFromClipboard = new System.Windows.Forms.MenuItem();
			this.mnuItemBackgroundClear = new System.Windows.Forms.MenuItem();
			this.mnuItemBackgroundSeparator = new System.Windows.Forms.MenuItem();
			this.mnuItemBackgroundAutomatically = new System.Windows.Forms.MenuItem();
			this.contextMenuWidth = new System.Windows.Forms.ContextMenu();
			this.mnuItemWidth = new System.Windows.Forms.MenuItem();
			this.contextMenuSession = new System.Windows.Forms.ContextMenu();
			this.mnuItemSessionInteractive = new System.Windows.Forms.MenuItem();
			this.mnuItemSessionFollow = new System.Windows.Forms.MenuItem();
			this.contextMenuSeparator = new System.Windows.Forms.ContextMenu();
			this.mnuItemSeparator = new System.Windows.Forms.MenuItem();
			this.contextMenuPointerChange = new System.Windows.Forms.ContextMenu();
			this.mnuItemPointerChange = new System.Windows.Forms.MenuItem();
			this.contextMenuUndo = new System.Windows.Forms.ContextMenu();
			this.mnuItemUndo = new System.Windows.Forms.MenuItem();
			this.contextMenuPaste = new System.Windows.Forms.ContextMenu();
			this.mnuItemPaste = new System.Windows.Forms.MenuItem();
			this.imageListWidths = new System.Windows.Forms.ImageList(this.components);
			this.imageListPointers16 = new System.Windows.Forms.ImageList(this.components);
			this.imageListColors = new System.Windows.Forms.ImageList(this.components);
			this.panelMainMenu = new System.Windows.Forms.Panel();
			this.lSession = new System.Windows.Forms.Label();
			this.lOptions = new System.Windows.Forms.Label();
			this.lInsert = new System.Windows.Forms.Label();
			this.lEdit = new System.Windows.Forms.Label();
			this.lFile = new System.Windows.Forms.Label();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelCorner = new System.Windows.Forms.Panel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.imageListMaximize = new System.Windows.Forms.ImageList(this.components);
			this.imageListRestore = new System.Windows.Forms.ImageList(this.components);
			this.imageListClose = new System.Windows.Forms.ImageList(this.components);
			this.panelControlBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMaximize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMinimize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
			this.panelToolBar.SuspendLayout();
			this.panelMainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.AutoSize = false;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbSelect,
            this.tbSeparator1,
            this.tbLine,
            this.tbArrow,
            this.tbRectangle,
            this.tbEllipse,
            this.tbFreeHand,
            this.tbSeparator2,
            this.tbText,
            this.tbPointer,
            this.tbShowGraphicList,
            this.tbSeparator3,
            this.tbColor,
            this.tbWidth});
			this.toolBar1.ButtonSize = new System.Drawing.Size(16, 1);
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageListToolBarIcons;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(490, 32);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.Wrappable = false;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbSelect
			// 
			this.tbSelect.ImageIndex = 0;
			this.tbSelect.Name = "tbSelect";
			this.tbSelect.ToolTipText = "Select";
			// 
			// tbSeparator1
			// 
			this.tbSeparator1.Name = "tbSeparator1";
			this.tbSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbLine
			// 
			this.tbLine.ImageIndex = 1;
			this.tbLine.Name = "tbLine";
			this.tbLine.ToolTipText = "Line";
			// 
			// tbArrow
			// 
			this.tbArrow.ImageIndex = 2;
			this.tbArrow.Name = "tbArrow";
			this.tbArrow.ToolTipText = "Arrow";
			// 
			// tbRectangle
			// 
			this.tbRectangle.ImageIndex = 3;
			this.tbRectangle.Name = "tbRectangle";
			this.tbRectangle.ToolTipText = "Rectangle";
			// 
			// tbEllipse
			// 
			this.tbEllipse.ImageIndex = 4;
			this.tbEllipse.Name = "tbEllipse";
			this.tbEllipse.ToolTipText = "Ellipse";
			// 
			// tbFreeHand
			// 
			this.tbFreeHand.ImageIndex = 5;
			this.tbFreeHand.Name = "tbFreeHand";
			this.tbFreeHand.Pushed = true;
			this.tbFreeHand.ToolTipText = "Free Hand";
			// 
			// tbSeparator2
			// 
			this.tbSeparator2.Name = "tbSeparator2";
			this.tbSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbText
			// 
			this.tbText.ImageIndex = 6;
			this.tbText.Name = "tbText";
			this.tbText.ToolTipText = "Text";
			// 
			// tbPointer
			// 
			this.tbPointer.DropDownMenu = this.contextMenuPointer;
			this.tbPointer.ImageIndex = 8;
			this.tbPointer.Name = "tbPointer";
			this.tbPointer.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbPointer.ToolTipText = "Pointer";
			// 
			// tbShowGraphicList
			// 
			this.tbShowGraphicList.ImageIndex = 7;
			this.tbShowGraphicList.Name = "tbShowGraphicList";
			this.tbShowGraphicList.ToolTipText = "Shows the number of graphic objects";
			this.tbShowGraphicList.Visible = false;
			// 
			// tbSeparator3
			// 
			this.tbSeparator3.Name = "tbSeparator3";
			this.tbSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbColor
			// 
			this.tbColor.DropDownMenu = this.contextMenuColors;
			this.tbColor.ImageIndex = 9;
			this.tbColor.Name = "tbColor";
			this.tbColor.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbColor.ToolTipText = "Drawing Color";
			// 
			// tbWidth
			// 
			this.tbWidth.DropDownMenu = this.contextMenuWidths;
			this.tbWidth.ImageIndex = 10;
			this.tbWidth.Name = "tbWidth";
			this.tbWidth.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbWidth.ToolTipText = "Drawing width";
			// 
			// imageListToolBarIcons
			// 
			this.imageListToolBarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolBarIcons.ImageStream")));
			this.imageListToolBarIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListToolBarIcons.Images.SetKeyName(0, "");
			this.imageListToolBarIcons.Images.SetKeyName(1, "");
			this.imageListToolBarIcons.Images.SetKeyName(2, "");
			this.imageListToolBarIcons.Images.SetKeyName(3, "");
			this.imageListToolBarIcons.Images.SetKeyName(4, "");
			this.imageListToolBarIcons.Images.SetKeyName(5, "");
			this.imageListToolBarIcons.Images.SetKeyName(6, "");
			this.imageListToolBarIcons.Images.SetKeyName(7, "");
			this.imageListToolBarIcons.Images.SetKeyName(8, "");
			this.imageListToolBarIcons.Images.SetKeyName(9, "");
			this.imageListToolBarIcons.Images.SetKeyName(10, "");
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = FileFilterInsertFromFile;
			// 
			// contextMenuColor
			// 
			this.contextMenuColor.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemColor});
			// 
			// mnuItemColor
			// 
			this.mnuItemColor.Index = 0;
			this.mnuItemColor.Text = "Color";
			// 
			// contextMenuText
			// 
			this.contextMenuText.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemText});
			// 
			// mnuItemText
			// 
			this.mnuItemText.Index = 0;
			this.mnuItemText.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemTextFont,
            this.mnuItemTextSize,
            this.mnuItemTextStyle});
			this.mnuItemText.Text = "Text";
			// 
			// mnuItemTextFont
			// 
			this.mnuItemTextFont.Index = 0;
			this.mnuItemTextFont.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemFontFamilyArial,
            this.mnuItemFontFamilyCourierNew,
            this.mnuItemFontFamilyMSSansSerif,
            this.mnuItemFontFamilyTahoma,
            this.mnuItemFontFamilyTimesNewRoman,
            this.mnuItemFontFamilyVerdana});
			this.mnuItemTextFont.Text = "Font";
			// 
			// mnuItemFontFamilyArial
			// 
			this.mnuItemFontFamilyArial.Index = 0;
			this.mnuItemFontFamilyArial.Text = FONT_FAMILY_ARIAL;
			this.mnuItemFontFamilyArial.Click += new System.EventHandler(this.mnuItemFontFamilyArial_Click);
			// 
			// mnuItemFontFamilyCourierNew
			// 
			this.mnuItemFontFamilyCourierNew.Index = 1;
			this.mnuItemFontFamilyCourierNew.Text = FONT_FAMILY_COURIERNEW;
			this.mnuItemFontFamilyCourierNew.Click += new System.EventHandler(this.mnuItemFontFamilyCourierNew_Click);
			// 
			// mnuItemFontFamilyMSSansSerif
			// 
			this.mnuItemFontFamilyMSSansSerif.Checked = true;
			this.mnuItemFontFamilyMSSansSerif.Index = 2;
			this.mnuItemFontFamilyMSSansSerif.Text = FONT_FAMILY_MICROSOFTSANSSERIF;
			this.mnuItemFontFamilyMSSansSerif.Click += new System.EventHandler(this.mnuItemFontFamilyMSSansSerif_Click);
			// 
			// mnuItemFontFamilyTahoma
			// 
			this.mnuItemFontFamilyTahoma.Index = 3;
			this.mnuItemFontFamilyTahoma.Text = FONT_FAMILY_TAHOMA;
			this.mnuItemFontFamilyTahoma.Click += new System.EventHandler(this.mnuItemFontFamilyTahoma_Click);
			// 
			// mnuItemFontFamilyTimesNewRoman
			// 
			this.mnuItemFontFamilyTimesNewRoman.Index = 4;
			this.mnuItemFontFamilyTimesNewRoman.Text = FONT_FAMILY_TIMESNEWROMAN;
			this.mnuItemFontFamilyTimesNewRoman.Click += new System.EventHandler(this.mnuItemFontFamilyTimesNewRoman_Click);
			// 
			// mnuItemFontFamilyVerdana
			// 
			this.mnuItemFontFamilyVerdana.Index = 5;
			this.mnuItemFontFamilyVerdana.Text = FONT_FAMILY_VERDANA;
			this.mnuItemFontFamilyVerdana.Click += new System.EventHandler(this.mnuItemFontFamilyVerdana_Click);
			// 
			// mnuItemTextSize
			// 
			this.mnuItemTextSize.Index = 1;
			this.mnuItemTextSize.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemFontSize8,
            this.mnuItemFontSize10,
            this.mnuItemFontSize12,
            this.mnuItemFontSize14,
            this.mnuItemFontSize16});
			this.mnuItemTextSize.Text = "Size";
			// 
			// mnuItemFontSize8
			// 
			this.mnuItemFontSize8.Index = 0;
			this.mnuItemFontSize8.Text = "8";
			this.mnuItemFontSize8.Click += new System.EventHandler(this.mnuItemFontSize_Click);
			// 
			// mnuItemFontSize10
			// 
			this.mnuItemFontSize10.Index = 1;
			this.mnuItemFontSize10.Text = "10";
			this.mnuItemFontSize10.Click += new System.EventHandler(this.mnuItemFontSize_Click);
			// 
			// mnuItemFontSize12
			// 
			this.mnuItemFontSize12.Checked = true;
			this.mnuItemFontSize12.Index = 2;
			this.mnuItemFontSize12.Text = "12";
			this.mnuItemFontSize12.Click += new System.EventHandler(this.mnuItemFontSize_Click);
			// 
			// mnuItemFontSize14
			// 
			this.mnuItemFontSize14.Index = 3;
			this.mnuItemFontSize14.Text = "14";
			this.mnuItemFontSize14.Click += new System.EventHandler(this.mnuItemFontSize_Click);
			// 
			// mnuItemFontSize16
			// 
			this.mnuItemFontSize16.Index = 4;
			this.mnuItemFontSize16.Text = "16";
			this.mnuItemFontSize16.Click += new System.EventHandler(this.mnuItemFontSize_Click);
			// 
			// mnuItemTextStyle
			// 
			this.mnuItemTextStyle.Index = 2;
			this.mnuItemTextStyle.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemFontStyleBold,
            this.mnuItemFontStyleItalic,
            this.mnuItemFontStyleRegular,
            this.mnuItemFontStyleStrikeout,
            this.mnuItemFontStyleUnderline});
			this.mnuItemTextStyle.Text = "Style";
			// 
			// mnuItemFontStyleBold
			// 
			this.mnuItemFontStyleBold.Index = 0;
			this.mnuItemFontStyleBold.Text = "Bold";
			this.mnuItemFontStyleBold.Click += new System.EventHandler(this.mnuItemFontStyleBold_Click);
			// 
			// mnuItemFontStyleItalic
			// 
			this.mnuItemFontStyleItalic.Index = 1;
			this.mnuItemFontStyleItalic.Text = "Italic";
			this.mnuItemFontStyleItalic.Click += new System.EventHandler(this.mnuItemFontStyleItalic_Click);
			// 
			// mnuItemFontStyleRegular
			// 
			this.mnuItemFontStyleRegular.Checked = true;
			this.mnuItemFontStyleRegular.Index = 2;
			this.mnuItemFontStyleRegular.Text = "Regular";
			this.mnuItemFontStyleRegular.Click += new System.EventHandler(this.mnuItemFontStyleRegular_Click);
			// 
			// mnuItemFontStyleStrikeout
			// 
			this.mnuItemFontStyleStrikeout.Index = 3;
			this.mnuItemFontStyleStrikeout.Text = "Strikeout";
			this.mnuItemFontStyleStrikeout.Click += new System.EventHandler(this.mnuItemFontStyleStrikeout_Click);
			// 
			// mnuItemFontStyleUnderline
			// 
			this.mnuItemFontStyleUnderline.Index = 4;
			this.mnuItemFontStyleUnderline.Text = "Underline";
			this.mnuItemFontStyleUnderline.Click += new System.EventHandler(this.mnuItemFontStyleUnderline_Click);
			// 
			// panelControlBox
			// 
			this.panelControlBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelControlBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(247)), ((System.Byte)(196)), ((System.Byte)(59)));
			this.panelControlBox.Controls.Add(this.nameLabel);
			this.panelControlBox.Controls.Add(this.pictureBoxClose);
			this.panelControlBox.Controls.Add(this.pictureBoxMaximize);
			this.panelControlBox.Controls.Add(this.pictureBoxMinimize);
			this.panelControlBox.Controls.Add(this.pictureBoxLogo);
			this.panelControlBox.Location = new System.Drawing.Point(0, 0);
			this.panelControlBox.Name = "panelControlBox";
			this.panelControlBox.Size = new System.Drawing.Size(500, 38);
			this.panelControlBox.TabIndex = 0;
			this.panelControlBox.DoubleClick += new System.EventHandler(this.pictureBoxMaximize_Click);
			this.panelControlBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelControlBox_MouseDown);
			this.panelControlBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelControlBox_MouseMove);
			this.panelControlBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelControlBox_MouseUp);
		
			// 
			// nameLabel
			// 
			this.nameLabel.AutoSize = true;
			this.nameLabel.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.nameLabel.Location = new System.Drawing.Point(200, 13);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(0, 23);
			this.nameLabel.TabIndex = 9;
			// 
			// pictureBoxClose
			// 
			this.pictureBoxClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxClose.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxClose.Image")));
			this.pictureBoxClose.Location = new System.Drawing.Point(475, 11);
			this.pictureBoxClose.Name = "pictureBoxClose";
			this.pictureBoxClose.Size = new System.Drawing.Size(19, 16);
			this.pictureBoxClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxClose.TabIndex = 8;
			this.pictureBoxClose.TabStop = false;
			this.pictureBoxClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
			this.pictureBoxClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxClose_MouseDown);
			this.pictureBoxClose.MouseLeave += new System.EventHandler(this.pictureBoxClose_MouseLeave);
			this.pictureBoxClose.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxClose_MouseMove);
			// 
			// pictureBoxMaximize
			// 
			this.pictureBoxMaximize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxMaximize.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxMaximize.Image")));
			this.pictureBoxMaximize.Location = new System.Drawing.Point(455, 11);
			this.pictureBoxMaximize.Name = "pictureBoxMaximize";
			this.pictureBoxMaximize.Size = new System.Drawing.Size(19, 16);
			this.pictureBoxMaximize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxMaximize.TabIndex = 7;
			this.pictureBoxMaximize.TabStop = false;
			this.pictureBoxMaximize.Click += new System.EventHandler(this.pictureBoxMaximize_Click);
			this.pictureBoxMaximize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMaximize_MouseDown);
			this.pictureBoxMaximize.MouseLeave += new System.EventHandler(this.pictureBoxMaximize_MouseLeave);
			this.pictureBoxMaximize.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMaximize_MouseMove);
			// 
			// pictureBoxMinimize
			// 
			this.pictureBoxMinimize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxMinimize.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxMinimize.Image")));
			this.pictureBoxMinimize.Location = new System.Drawing.Point(435, 11);
			this.pictureBoxMinimize.Name = "pictureBoxMinimize";
			this.pictureBoxMinimize.Size = new System.Drawing.Size(19, 16);
			this.pictureBoxMinimize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxMinimize.TabIndex = 6;
			this.pictureBoxMinimize.TabStop = false;
			this.pictureBoxMinimize.Click += new System.EventHandler(this.pictureBoxMinimize_Click);
			this.pictureBoxMinimize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMinimize_MouseDown);
			this.pictureBoxMinimize.MouseLeave += new System.EventHandler(this.pictureBoxMinimize_MouseLeave);
			this.pictureBoxMinimize.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMinimize_MouseMove);
			// 
			// pictureBoxLogo
			// 
			this.pictureBoxLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLogo.Image")));
			this.pictureBoxLogo.Location = new System.Drawing.Point(5, 0);
			this.pictureBoxLogo.Name = "pictureBoxLogo";
			this.pictureBoxLogo.Size = new System.Drawing.Size(188, 38);
			this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxLogo.TabIndex = 0;
			this.pictureBoxLogo.TabStop = false;
			this.pictureBoxLogo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelControlBox_MouseDown);
			this.pictureBoxLogo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelControlBox_MouseMove);
			this.pictureBoxLogo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelControlBox_MouseUp);
			// 
			// imageListMinimize
			// 
			this.imageListMinimize.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMinimize.ImageStream")));
			this.imageListMinimize.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListMinimize.Images.SetKeyName(0, "");
			this.imageListMinimize.Images.SetKeyName(1, "");
			this.imageListMinimize.Images.SetKeyName(2, "");
			// 
			// contextMenuFile
			// 
			this.contextMenuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemFileNew,
            this.mnuItemFileOpen,
            this.mnuItemFileSeparator1,
            this.mnuItemFileSave,
            this.mnuItemFileSaveAs,
            this.mnuItemFileSeparator,
            this.mnuItemFileExit});
			// 
			// mnuItemFileNew
			// 
			this.mnuItemFileNew.Index = 0;
			this.mnuItemFileNew.Text = "New";
			this.mnuItemFileNew.Click += new System.EventHandler(this.mnuItemFileNew_Click);
			// 
			// mnuItemFileOpen
			// 
			this.mnuItemFileOpen.Index = 1;
			this.mnuItemFileOpen.Text = "Open...";
			this.mnuItemFileOpen.Click += new System.EventHandler(this.mnuItemFileOpen_Click);
			// 
			// mnuItemFileSeparator1
			// 
			this.mnuItemFileSeparator1.Index = 2;
			this.mnuItemFileSeparator1.Text = "-";
			// 
			// mnuItemFileSave
			// 
			this.mnuItemFileSave.Index = 3;
			this.mnuItemFileSave.Text = "Save";
			this.mnuItemFileSave.Click += new System.EventHandler(this.mnuItemFileSave_Click);
			// 
			// mnuItemFileSaveAs
			// 
			this.mnuItemFileSaveAs.Index = 4;
			this.mnuItemFileSaveAs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemFileSaveAsProject,
            this.mnuItemFileSaveAsPicture});
			this.mnuItemFileSaveAs.Text = "Save As";
			// 
			// mnuItemFileSaveAsProject
			// 
			this.mnuItemFileSaveAsProject.Index = 0;
			this.mnuItemFileSaveAsProject.Text = "Project...";
			this.mnuItemFileSaveAsProject.Click += new System.EventHandler(this.mnuItemFileSaveAsProject_Click);
			// 
			// mnuItemFileSaveAsPicture
			// 
			this.mnuItemFileSaveAsPicture.Index = 1;
			this.mnuItemFileSaveAsPicture.Text = "Picture...";
			this.mnuItemFileSaveAsPicture.Click += new System.EventHandler(this.mnuItemFileSaveAsPicture_Click);
			// 
			// mnuItemFileSeparator
			// 
			this.mnuItemFileSeparator.Index = 5;
			this.mnuItemFileSeparator.Text = "-";
			// 
			// mnuItemFileExit
			// 
			this.mnuItemFileExit.Index = 6;
			this.mnuItemFileExit.Text = "Exit";
			this.mnuItemFileExit.Click += new System.EventHandler(this.mnuItemFileExit_Click);
			// 
			// panelToolBar
			// 
			this.panelToolBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelToolBar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(103)), ((System.Byte)(161)), ((System.Byte)(219)));
			this.panelToolBar.Controls.Add(this.toolBar1);
			this.panelToolBar.Location = new System.Drawing.Point(0, 28);
			this.panelToolBar.Name = "panelToolBar";
			this.panelToolBar.Size = new System.Drawing.Size(490, 32);
			this.panelToolBar.TabIndex = 1;
			// 
			// panelCanvas
			// 
			this.panelCanvas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelCanvas.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
			this.panelCanvas.Location = new System.Drawing.Point(5, 93);
			this.panelCanvas.Name = "panelCanvas";
			this.panelCanvas.Size = new System.Drawing.Size(490, 302);
			this.panelCanvas.TabIndex = 2;
			// 
			// imageListPointers
			// 
			this.imageListPointers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPointers.ImageStream")));
			this.imageListPointers.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListPointers.Images.SetKeyName(0, "");
			this.imageListPointers.Images.SetKeyName(1, "");
			this.imageListPointers.Images.SetKeyName(2, "");
			this.imageListPointers.Images.SetKeyName(3, "");
			this.imageListPointers.Images.SetKeyName(4, "");
			this.imageListPointers.Images.SetKeyName(5, "");
			this.imageListPointers.Images.SetKeyName(6, "");
			this.imageListPointers.Images.SetKeyName(7, "");
			// 
			// contextMenuEdit
			// 
			this.contextMenuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemEditCut,
            this.mnuItemEditCopy,
            this.mnuItemEditPaste,
            this.mnuItemEditDelete,
            this.mnuItemEditSeparator,
            this.mnuItemEditBringToFront,
            this.mnuItemEditSendToBack,
            this.mnuItemSeparator1,
            this.mnuItemEditSelectAll});
			// 
			// mnuItemEditCut
			// 
			this.mnuItemEditCut.Index = 0;
			this.mnuItemEditCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mnuItemEditCut.Text = "Cut";
			this.mnuItemEditCut.Click += new System.EventHandler(this.mnuItemEditCut_Click);
			// 
			// mnuItemEditCopy
			// 
			this.mnuItemEditCopy.Index = 1;
			this.mnuItemEditCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mnuItemEditCopy.Text = "Copy";
			this.mnuItemEditCopy.Click += new System.EventHandler(this.mnuItemEditCopy_Click);
			// 
			// mnuItemEditPaste
			// 
			this.mnuItemEditPaste.Enabled = false;
			this.mnuItemEditPaste.Index = 2;
			this.mnuItemEditPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.mnuItemEditPaste.Text = "Paste";
			this.mnuItemEditPaste.Click += new System.EventHandler(this.mnuItemEditPaste_Click);
			// 
			// mnuItemEditDelete
			// 
			this.mnuItemEditDelete.Index = 3;
			this.mnuItemEditDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuItemEditDelete.Text = "Delete";
			this.mnuItemEditDelete.Click += new System.EventHandler(this.mnuItemEditDelete_Click);
			// 
			// mnuItemEditSeparator
			// 
			this.mnuItemEditSeparator.Index = 4;
			this.mnuItemEditSeparator.Text = "-";
			// 
			// mnuItemEditBringToFront
			// 
			this.mnuItemEditBringToFront.Index = 5;
			this.mnuItemEditBringToFront.Text = "Bring To Front";
			this.mnuItemEditBringToFront.Click += new System.EventHandler(this.mnuItemEditBringToFront_Click);
			// 
			// mnuItemEditSendToBack
			// 
			this.mnuItemEditSendToBack.Index = 6;
			this.mnuItemEditSendToBack.Text = "Send To Back";
			this.mnuItemEditSendToBack.Click += new System.EventHandler(this.mnuItemEditSendToBack_Click);
			// 
			// mnuItemSeparator1
			// 
			this.mnuItemSeparator1.Index = 7;
			this.mnuItemSeparator1.Text = "-";
			// 
			// mnuItemEditSelectAll
			// 
			this.mnuItemEditSelectAll.Index = 8;
			this.mnuItemEditSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.mnuItemEditSelectAll.Text = "Select All";
			this.mnuItemEditSelectAll.Click += new System.EventHandler(this.mnuItemEditSelectAll_Click);
			// 
			// contextMenuInsert
			// 
			this.contextMenuInsert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemInsertPicture});
			// 
			// mnuItemInsertPicture
			// 
			this.mnuItemInsertPicture.Index = 0;
			this.mnuItemInsertPicture.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemInsertPictureFromFile,
            this.mnuItemInsertPictureFromClipboard});
			this.mnuItemInsertPicture.Text = "Picture";
			// 
			// mnuItemInsertPictureFromFile
			// 
			this.mnuItemInsertPictureFromFile.Index = 0;
			this.mnuItemInsertPictureFromFile.Text = "From File...";
			this.mnuItemInsertPictureFromFile.Click += new System.EventHandler(this.mnuItemInsertPictureFromFile_Click);
			// 
			// mnuItemInsertPictureFromClipboard
			// 
			this.mnuItemInsertPictureFromClipboard.Index = 1;
			this.mnuItemInsertPictureFromClipboard.Text = "From Clipboard";
			this.mnuItemInsertPictureFromClipboard.Click += new System.EventHandler(this.mnuItemInsertPictureFromClipboard_Click);
			// 
			// contextMenuBackground
			// 
			this.contextMenuBackground.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemBackground});
			// 
			// mnuItemBackground
			// 
			this.mnuItemBackground.Index = 0;
			this.mnuItemBackground.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemBackgroundFromFile,
            this.mnuItemBackgroundFromClipboard,
            this.mnuItemBackgroundClear,
            this.mnuItemBackgroundSeparator,
            this.mnuItemBackgroundAutomatically});
			this.mnuItemBackground.Text = "Background";
			// 
			// mnuItemBackgroundFromFile
			// 
			this.mnuItemBackgroundFromFile.Index = 0;
			this.mnuItemBackgroundFromFile.Text = "From File...";
			this.mnuItemBackgroundFromFile.Click += new System.EventHandler(this.mnuItemBackgroundFromFile_Click);
			// 
			// mnuItemBackgroundFromClipboard
			// 
			this.mnuItemBackgroundFromClipboard.Index = 1;
			this.mnuItemBackgroundFromClipboard.Text = "From Clipboard";
			this.mnuItemBackgroundFromClipboard.Click += new System.EventHandler(this.mnuItemBackgroundFromClipboard_Click);
			// 
			// mnuItemBackgroundClear
			// 
			this.mnuItemBackgroundClear.Index = 2;
			this.mnuItemBackgroundClear.Text = "Clear";
			this.mnuItemBackgroundClear.Click += new System.EventHandler(this.mnuItemBackgroundClear_Click);
			// 
			// mnuItemBackgroundSeparator
			// 
			this.mnuItemBackgroundSeparator.Index = 3;
			this.mnuItemBackgroundSeparator.Text = "-";
			// 
			// mnuItemBackgroundAutomatically
			// 
			this.mnuItemBackgroundAutomatically.Index = 4;
			this.mnuItemBackgroundAutomatically.Text = "Automatically Clipboard";
			this.mnuItemBackgroundAutomatically.Click += new System.EventHandler(this.mnuItemBackgroundAutomatically_Click);
			// 
			// contextMenuWidth
			// 
			this.contextMenuWidth.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemWidth});
			// 
			// mnuItemWidth
			// 
			this.mnuItemWidth.Index = 0;
			this.mnuItemWidth.Text = "Width";
			// 
			// contextMenuSession
			// 
			this.contextMenuSession.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemSessionInteractive,
            this.mnuItemSessionFollow});
			// 
			// mnuItemSessionInteractive
			// 
			this.mnuItemSessionInteractive.Index = 0;
			this.mnuItemSessionInteractive.Text = "Interactive";
			// 
			// mnuItemSessionFollow
			// 
			this.mnuItemSessionFollow.Index = 1;
			this.mnuItemSessionFollow.Text = "Follow";
			// 
			// contextMenuSeparator
			// 
			this.contextMenuSeparator.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemSeparator});
			// 
			// mnuItemSeparator
			// 
			this.mnuItemSeparator.Index = 0;
			this.mnuItemSeparator.Text = "-";
			// 
			// contextMenuPointerChange
			// 
			this.contextMenuPointerChange.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemPointerChange});
			// 
			// mnuItemPointerChange
			// 
			this.mnuItemPointerChange.Index = 0;
			this.mnuItemPointerChange.Text = "Change";
			// 
			// contextMenuUndo
			// 
			this.contextMenuUndo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemUndo});
			// 
			// mnuItemUndo
			// 
			this.mnuItemUndo.Enabled = false;
			this.mnuItemUndo.Index = 0;
			this.mnuItemUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.mnuItemUndo.Text = "Undo";
			this.mnuItemUndo.Click += new System.EventHandler(this.mnuItemUndo_Click);
			// 
			// contextMenuPaste
			// 
			this.contextMenuPaste.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemPaste});
			// 
			// mnuItemPaste
			// 
			this.mnuItemPaste.Index = 0;
			this.mnuItemPaste.Text = "Paste";
			this.mnuItemPaste.Click += new System.EventHandler(this.mnuItemEditPaste_Click);
			// 
			// imageListWidths
			// 
			this.imageListWidths.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListWidths.ImageStream")));
			this.imageListWidths.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListWidths.Images.SetKeyName(0, "");
			this.imageListWidths.Images.SetKeyName(1, "");
			this.imageListWidths.Images.SetKeyName(2, "");
			this.imageListWidths.Images.SetKeyName(3, "");
			this.imageListWidths.Images.SetKeyName(4, "");
			this.imageListWidths.Images.SetKeyName(5, "");
			this.imageListWidths.Images.SetKeyName(6, "");
			this.imageListWidths.Images.SetKeyName(7, "");
			this.imageListWidths.Images.SetKeyName(8, "");
			this.imageListWidths.Images.SetKeyName(9, "");
			// 
			// imageListPointers16
			// 
			this.imageListPointers16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPointers16.ImageStream")));
			this.imageListPointers16.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListPointers16.Images.SetKeyName(0, "");
			this.imageListPointers16.Images.SetKeyName(1, "");
			this.imageListPointers16.Images.SetKeyName(2, "");
			this.imageListPointers16.Images.SetKeyName(3, "");
			this.imageListPointers16.Images.SetKeyName(4, "");
			this.imageListPointers16.Images.SetKeyName(5, "");
			this.imageListPointers16.Images.SetKeyName(6, "");
			this.imageListPointers16.Images.SetKeyName(7, "");
			// 
			// imageListColors
			// 
			this.imageListColors.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListColors.ImageStream")));
			this.imageListColors.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListColors.Images.SetKeyName(0, "");
			this.imageListColors.Images.SetKeyName(1, "");
			this.imageListColors.Images.SetKeyName(2, "");
			this.imageListColors.Images.SetKeyName(3, "");
			this.imageListColors.Images.SetKeyName(4, "");
			this.imageListColors.Images.SetKeyName(5, "");
			this.imageListColors.Images.SetKeyName(6, "");
			this.imageListColors.Images.SetKeyName(7, "");
			this.imageListColors.Images.SetKeyName(8, "");
			this.imageListColors.Images.SetKeyName(9, "");
			this.imageListColors.Images.SetKeyName(10, "");
			this.imageListColors.Images.SetKeyName(11, "");
			this.imageListColors.Images.SetKeyName(12, "");
			this.imageListColors.Images.SetKeyName(13, "");
			this.imageListColors.Images.SetKeyName(14, "");
			this.imageListColors.Images.SetKeyName(15, "");
			this.imageListColors.Images.SetKeyName(16, "");
			this.imageListColors.Images.SetKeyName(17, "");
			this.imageListColors.Images.SetKeyName(18, "");
			this.imageListColors.Images.SetKeyName(19, "");
			this.imageListColors.Images.SetKeyName(20, "");
			this.imageListColors.Images.SetKeyName(21, "");
			this.imageListColors.Images.SetKeyName(22, "");
			this.imageListColors.Images.SetKeyName(23, "");
			this.imageListColors.Images.SetKeyName(24, "");
			this.imageListColors.Images.SetKeyName(25, "");
			this.imageListColors.Images.SetKeyName(26, "");
			this.imageListColors.Images.SetKeyName(27, "");
			this.imageListColors.Images.SetKeyName(28, "");
			this.imageListColors.Images.SetKeyName(29, "");
			this.imageListColors.Images.SetKeyName(30, "");
			this.imageListColors.Images.SetKeyName(31, "");
			this.imageListColors.Images.SetKeyName(32, "");
			this.imageListColors.Images.SetKeyName(33, "");
			this.imageListColors.Images.SetKeyName(34, "");
			this.imageListColors.Images.SetKeyName(35, "");
			this.imageListColors.Images.SetKeyName(36, "");
			this.imageListColors.Images.SetKeyName(37, "");
			this.imageListColors.Images.SetKeyName(38, "");
			this.imageListColors.Images.SetKeyName(39, "");
			// 
			// panelMainMenu
			// 
			this.panelMainMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelMainMenu.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
			this.panelMainMenu.Controls.Add(this.lSession);
			this.panelMainMenu.Controls.Add(this.lOptions);
			this.panelMainMenu.Controls.Add(this.lInsert);
			this.panelMainMenu.Controls.Add(this.lEdit);
			this.panelMainMenu.Controls.Add(this.lFile);
			this.panelMainMenu.Controls.Add(this.panelToolBar);
			this.panelMainMenu.Location = new System.Drawing.Point(5, 38);
			this.panelMainMenu.Name = "panelMainMenu";
			this.panelMainMenu.Size = new System.Drawing.Size(490, 60);
			this.panelMainMenu.TabIndex = 3;
			// 
			// lSession
			// 
			this.lSession.AutoSize = true;
			this.lSession.Enabled = false;
			this.lSession.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lSession.Location = new System.Drawing.Point(136, 7);
			this.lSession.Name = "lSession";
			this.lSession.Size = new System.Drawing.Size(44, 13);
			this.lSession.TabIndex = 14;
			this.lSession.Text = "Session";
			this.lSession.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lSession.Visible = false;
			this.lSession.Click += new System.EventHandler(this.lSession_Click);
			this.lSession.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.lSession.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// lOptions
			// 
			this.lOptions.AutoSize = true;
			this.lOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lOptions.Location = new System.Drawing.Point(88, 7);
			this.lOptions.Name = "lOptions";
			this.lOptions.Size = new System.Drawing.Size(43, 13);
			this.lOptions.TabIndex = 13;
			this.lOptions.Text = "Options";
			this.lOptions.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lOptions.Click += new System.EventHandler(this.lOptions_Click);
			this.lOptions.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.lOptions.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// lInsert
			// 
			this.lInsert.AutoSize = true;
			this.lInsert.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lInsert.Location = new System.Drawing.Point(56, 7);
			this.lInsert.Name = "lInsert";
			this.lInsert.Size = new System.Drawing.Size(33, 13);
			this.lInsert.TabIndex = 12;
			this.lInsert.Text = "Insert";
			this.lInsert.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lInsert.Click += new System.EventHandler(this.lInsert_Click);
			this.lInsert.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.lInsert.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// lEdit
			// 
			this.lEdit.AutoSize = true;
			this.lEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lEdit.Location = new System.Drawing.Point(24, 7);
			this.lEdit.Name = "lEdit";
			this.lEdit.Size = new System.Drawing.Size(25, 13);
			this.lEdit.TabIndex = 11;
			this.lEdit.Text = "Edit";
			this.lEdit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lEdit.Click += new System.EventHandler(this.lEdit_Click);
			this.lEdit.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.lEdit.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// lFile
			// 
			this.lFile.AutoSize = true;
			this.lFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lFile.Location = new System.Drawing.Point(0, 7);
			this.lFile.Name = "lFile";
			this.lFile.Size = new System.Drawing.Size(23, 13);
			this.lFile.TabIndex = 10;
			this.lFile.Text = "File";
			this.lFile.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.lFile.Click += new System.EventHandler(this.lFile_Click);
			this.lFile.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.lFile.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// panelRight
			// 
			this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelRight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
			this.panelRight.Location = new System.Drawing.Point(495, 34);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(5, 341);
			this.panelRight.TabIndex = 4;
			this.panelRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseDown);
			this.panelRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseMove);
			this.panelRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseUp);
			// 
			// panelCorner
			// 
			this.panelCorner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.panelCorner.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
			this.panelCorner.Location = new System.Drawing.Point(475, 375);
			this.panelCorner.Name = "panelCorner";
			this.panelCorner.Size = new System.Drawing.Size(25, 25);
			this.panelCorner.TabIndex = 5;
			this.panelCorner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseDown);
			this.panelCorner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseMove);
			this.panelCorner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseUp);
			// 
			// panelBottom
			// 
			this.panelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
			this.panelBottom.Location = new System.Drawing.Point(5, 395);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(470, 5);
			this.panelBottom.TabIndex = 6;
			this.panelBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseDown);
			this.panelBottom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseMove);
			this.panelBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelResize_MouseUp);
			// 
			// imageListMaximize
			// 
			this.imageListMaximize.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMaximize.ImageStream")));
			this.imageListMaximize.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListMaximize.Images.SetKeyName(0, "");
			this.imageListMaximize.Images.SetKeyName(1, "");
			this.imageListMaximize.Images.SetKeyName(2, "");
			// 
			// imageListRestore
			// 
			this.imageListRestore.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRestore.ImageStream")));
			this.imageListRestore.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListRestore.Images.SetKeyName(0, "");
			this.imageListRestore.Images.SetKeyName(1, "");
			this.imageListRestore.Images.SetKeyName(2, "");
			// 
			// imageListClose
			// 
			this.imageListClose.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListClose.ImageStream")));
			this.imageListClose.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListClose.Images.SetKeyName(0, "");
			this.imageListClose.Images.SetKeyName(1, "");
			this.imageListClose.Images.SetKeyName(2, "");
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(229)), ((System.Byte)(240)), ((System.Byte)(250)));
			this.ClientSize = new System.Drawing.Size(500, 400);
			this.ControlBox = false;
			this.Controls.Add(this.panelCanvas);
			this.Controls.Add(this.panelMainMenu);
			this.Controls.Add(this.panelControlBox);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelCorner);
			this.Controls.Add(this.panelRight);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(460, 100);
			this.Name = "FrmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmMain";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmMain_Closing);
			this.Load += new System.EventHandler(this.FrmMain_Load);
			this.Resize += new System.EventHandler(this.FrmMain_Resize);
			this.Move += new System.EventHandler(this.FrmMain_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyDown);
			this.panelControlBox.ResumeLayout(false);
			this.panelControlBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMaximize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMinimize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
			this.panelToolBar.ResumeLayout(false);
			this.panelMainMenu.ResumeLayout(false);
			this.panelMainMenu.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region Form Events
		#region Load
		/// <summary>
		/// Load completes the setup that needs the canvas and created controls, in the order
		/// described by the steps below.
		/// </summary>
		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			// The menus are filled before any popup can be shown, because Options and canvas
			// right-click menus clone these items.
			BuildContextMenuPointers();
			BuildContextMenuColors();
			BuildContextMenuWidths();

			// Init canvas
			canvas.Initialize();
			// OwnerType.GUI is set after Initialize, as the very next step.
			canvas.Type = DrawControl.Canvas.OwnerType.GUI;

			// The tooltip must exist before ClientSendCurrentCulture: the host's answer sets
			// Language, and LocalizeUITexts calls SetToolTip on this object.
			controlBoxToolTips = new ToolTip();
			// The host answers these three events by setting Language, AutoPaste and
			// FitBackgroundImageToScreen on this form.
			this.ClientSendCurrentCulture();
			this.ClientSendAutoPaste();
			this.ClientSendFitToScreen();
			// Runs again here because Localize repositions controls only when resources load;
			// without them the labels would keep their designer positions.
			SetControlPositions();

			// Select properties of toolbar items
			imageListToolBarIcons.Images[8] = imageListPointers16.Images[0];
			// Toolbar icon slots 8, 9 and 10 show the current pointer, colour and width. Each is
			// seeded with index 0 of its list, which matches pointer 0, Color.Black (colors[0])
			// and width 1 passed to the canvas.
			canvas.SetPointerImage(imageListPointers.Images[0], true);
			imageListToolBarIcons.Images[9] = imageListColors.Images[0];
			canvas.SetPenColor(Color.Black, true);
			imageListToolBarIcons.Images[10] = imageListWidths.Images[0];
			canvas.SetPenWidth(1, true);

			// These font defaults match the Checked flags set in InitializeComponent and are
			// passed to the canvas with true.
			UncheckMenuItemFontFamily();
			mnuItemFontFamilyMSSansSerif.Checked = true;
			canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_MICROSOFTSANSSERIF), true);

			UncheckMenuItemFontSize();
			mnuItemFontSize12.Checked = true;
			canvas.SetFontSize(12, true);

			UncheckMenuItemFontStyle();
			mnuItemFontStyleRegular.Checked = true;
			canvas.SetFontStyle(FontStyle.Regular, true);
			
			// Init clipboardprocess
			RegisterClipboardViewer();

			// Connect
			Client_Connected();
			// The fixed location of (10, 10) replaces the CenterScreen start position chosen in
			// the designer.
			Activate();
			Location = new Point (10, 10);
		}
		#endregion

		#region Resize
		/// <summary>
		/// Wired to both Resize and Move. It recomputes the maximize area and the screen rectangle
		/// the canvas is given as OwnerBounds.
		/// </summary>
		private void FrmMain_Resize(object sender, System.EventArgs e)
		{
			// Offsets of the working area inside the screen bounds. For example, a 40-pixel
			// taskbar at the top gives top = 40, so maximizing stops at the taskbar instead of
			// covering the whole monitor.
			int left = Screen.GetWorkingArea(this).X - Screen.GetBounds(this).X;
			int top = Screen.GetWorkingArea(this).Y - Screen.GetBounds(this).Y;
			MaximizedBounds = new Rectangle(new Point(left, top), Screen.GetWorkingArea(this).Size);

			// Estimated screen position of the canvas: 6 pixels in from the form's left edge, and
			// 1 pixel below the top of the canvas's parent panel.
			int x = this.DesktopBounds.X + 6;
			int y = this.DesktopBounds.Y + canvas.Parent.Top + 1;
			// The working-area offset is added only when the form is on the primary screen.
			if(Screen.FromControl(this).Equals(Screen.PrimaryScreen))
			{
				x = x + left;
				y = y + top;
			}
			
			Trace.WriteLine("GUI: Setting Ownerbounds!");
			// OwnerBounds runs from (x, y) to the right and bottom of Cursor.Clip. For example,
			// with a 1920x1080 clip and x = 16, y = 110, it is 1904x970 at (16, 110).
			canvas.OwnerBounds = new Rectangle(x, y, Cursor.Clip.Width - x, Cursor.Clip.Height - y);
		}
		#endregion

		#region KeyDown
		/// <summary>
		/// Form-level key presses are passed to the canvas unchanged.
		/// </summary>
		private void FrmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			canvas.OnKeyDown(sender, e);
		}
		#endregion

		#region Closing
		/// <summary>
		/// Teardown before the window closes. Stopping the title thread comes first so it no longer
		/// posts to a closing form.
		/// </summary>
		private void FrmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(titleCheckerThread != null)
			{
				// Join waits until the loop notices the cleared flag. Because the loop sleeps 1000
				// ms per pass, this can take up to about a second.
				bTitleCheckerRun = false;
				Thread.Sleep(100);
				titleCheckerThread.Join();
				titleCheckerThread = null;
			}

			isRequestingClose = true;
			// Unlocking re-enables the panels and closes any open wait dialog.
			LockForm = false;
			// Disconnect only when connected. Client_Disconnected raises ClientSendMsgEvent, which
			// needs a subscriber.
			if(canvas.Connected == true)
			{
				Client_Disconnected();
			}
			// Leaving the chain hands ClipboardViewerNext back to the system, so later viewers
			// keep receiving clipboard notifications.
			UnregisterClipboardViewer();
		}
		#endregion
		#endregion

		#region Rounded form
		/// <summary>
		/// Clips the window to a rounded rectangle on every paint. The region is built from the
		/// cached path, so corners outside the path are not part of the window.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			RectangleF bounds = new RectangleF(0f, 0f, Size.Width, Size.Height);
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			GraphicsPath path = GetGraphicsPathRoundedEdges(bounds, 8f);
			// The transparent pen draws nothing visible. The rounded shape comes from setting
			// Region.
			Pen pen = new Pen(Color.Transparent, 1f);
			graphics.DrawPath(pen, path);
			pen.Dispose();
			this.Region = new System.Drawing.Region(path);
			base.OnPaint(e);
		}

		/// <summary>
		/// Returns the same GraphicsPath object while rect is unchanged, so callers must not
		/// dispose it. OnPaint passes radius 8.
		/// </summary>
		private GraphicsPath GetGraphicsPathRoundedEdges(RectangleF rect, float radius)
		{
			// Cache hit: there is a stored path and it was built for an equal rectangle.
			if(prevGraphPath != null && prevRectGraphPath.HasValue && prevRectGraphPath.Value.Equals(rect))
			{
				return prevGraphPath;
			}

			float x = rect.X;
			float y = rect.Y;
			float width = rect.Width;
			float height = rect.Height;
			// Arcs use a bounding square of side 2 × radius. With a 500x400 form and radius 8, the
			// top edge runs from (8, 0) to (484, 0), and the first arc sits in the square at (484,
			// 0, 16, 16).
			float diameter = radius * 2f;

			GraphicsPath path = new GraphicsPath();
			// The path goes clockwise from the top-left: top edge, top-right arc from 270° through
			// 90°, right edge, bottom-right arc, bottom edge, bottom-left arc, left edge, top-left
			// arc. CloseFigure then joins the ends.
			path.AddLine(x + radius, y, x + width - diameter, y);
			path.AddArc(x + width - diameter, y, diameter, diameter, 270f, 90f);
			path.AddLine(x + width, y + radius, x + width, y + height - diameter);
			path.AddArc(x + width - diameter, y + height - diameter, diameter, diameter, 0f, 90f);
			path.AddLine(x + width - diameter, y + height, x + radius, y + height);
			path.AddArc(x, y + height - diameter, diameter, diameter, 90f, 90f);
			path.AddLine(x, y + height - diameter, x, y + radius);
			path.AddArc(x, y, diameter, diameter, 180f, 90f);
			path.CloseFigure();

			prevGraphPath = path;
			prevRectGraphPath = rect;
			return path;
		}
		#endregion

		#region Pointer menu
		/// <summary>
		/// Adds eight owner-drawn pointer items to both the toolbar dropdown and the Change
		/// submenu. Each menu receives its own clone with the same handlers. An item's Index, 0 to
		/// 7, selects the pointer image.
		/// </summary>
		private void BuildContextMenuPointers()
		{
			for(int i = 0; i < 8; i++)
			{
				MenuItem item = new MenuItem();
				item.OwnerDraw = true;
				item.DrawItem += new DrawItemEventHandler(this.DrawPointerItems);
				item.MeasureItem += new MeasureItemEventHandler(this.MeasurePointerItems);
				item.Click += new System.EventHandler(this.ClickPointerItems);
				contextMenuPointer.MenuItems.Add(item.CloneMenu());
				mnuItemPointerChange.MenuItems.Add(item.CloneMenu());
			}
		}

		/// <summary>
		/// Paints the highlight or plain background, then draws the pointer image for this item's
		/// index at 32x32.
		/// </summary>
		private void DrawPointerItems(object sender, DrawItemEventArgs e)
		{
			Rectangle imageRect = new Rectangle(e.Bounds.X, e.Bounds.Y, 32, 32);
			MenuItem item = (MenuItem)sender;
			Brush backBrush;
			if((e.State & DrawItemState.Selected) == 0)
			{
				backBrush = new SolidBrush(SystemColors.Control);
			}
			else
			{
				backBrush = new SolidBrush(SystemColors.Highlight);
			}
			e.Graphics.FillRectangle(backBrush, e.Bounds);
			// Guards the index, because imageListPointers holds eight images.
			if(item.Index >= 0 && item.Index < 8)
			{
				e.Graphics.DrawImage(imageListPointers.Images[item.Index], imageRect);
			}
			backBrush.Dispose();
		}

		/// <summary>
		/// Reports each pointer item as 32 high and 20 wide.
		/// </summary>
		private void MeasurePointerItems(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = 32;
			e.ItemWidth = 20;
		}

		/// <summary>
		/// A normal click makes the pointer the active tool and updates the toolbar. A right-click
		/// selection only sets the pointer image with false.
		/// </summary>
		private void ClickPointerItems(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if(canvas.IsRightMouseDown == false)
			{
				// Slot 8 of the toolbar list takes the small version of the chosen pointer. The
				// button is re-pointed to slot 8 and the toolbar refreshed so the new icon shows.
				imageListToolBarIcons.Images[8] = imageListPointers16.Images[item.Index];
				tbPointer.ImageIndex = 8;
				canvas.SetPointerImage(imageListPointers.Images[item.Index], true);
				canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Pointer);
				toolBar1.Refresh();
				// Pushed states are recomputed from canvas.ActiveUtil, so only the button of the
				// active tool appears pressed.
				tbSelect.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Select);
				tbLine.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Line);
				tbArrow.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Arrow);
				tbRectangle.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Rectangle);
				tbEllipse.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Ellipse);
				tbFreeHand.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Freehand);
				tbText.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Text);
				tbPointer.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Pointer);
			}
			else
			{
				canvas.SetPointerImage(imageListPointers.Images[item.Index], false);
			}
			// Clears the right-click flag so the next menu click counts as a normal one.
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Color menu
		/// <summary>
		/// Builds 40 owner-drawn colour items column by column. Break on row 0 starts a new menu
		/// column. The item index is column × 8 + row; for example, column 2, row 3 gives index 19,
		/// which is colors[19] = (51, 153, 102).
		/// </summary>
		private void BuildContextMenuColors()
		{
			for(int column = 0; column < 5; column++)
			{
				for(int row = 0; row < 8; row++)
				{
					MenuItem item = new MenuItem();
					item.OwnerDraw = true;
					item.DrawItem += new DrawItemEventHandler(this.DrawColorItems);
					item.MeasureItem += new MeasureItemEventHandler(this.MeasureColorItems);
					item.Click += new System.EventHandler(this.ClickColorItems);
					contextMenuColors.MenuItems.Add(item);
					if(row == 0)
					{
						item.Break = true;
					}
				}
			}
		}

		/// <summary>
		/// Fills a 16x16 background, then a 14x14 swatch of colors[item.Index], both offset a few
		/// pixels left of the item bounds.
		/// </summary>
		private void DrawColorItems(object sender, DrawItemEventArgs e)
		{
			Rectangle colorRect = new Rectangle(e.Bounds.X - 3, e.Bounds.Y + 1, 14, 14);
			MenuItem item = (MenuItem)sender;
			Brush backBrush;
			if((e.State & DrawItemState.Selected) == 0)
			{
				backBrush = new SolidBrush(SystemColors.Control);
			}
			else
			{
				backBrush = new SolidBrush(SystemColors.Highlight);
			}
			e.Graphics.FillRectangle(backBrush, new Rectangle(e.Bounds.X - 4, e.Bounds.Y, 16, 16));
			backBrush.Dispose();
			// Clones added to the Options or right-click submenus keep this indexing, because they
			// are added in the same order to an empty submenu.
			Brush colorBrush = new SolidBrush(colors[item.Index]);
			e.Graphics.FillRectangle(colorBrush, colorRect);
			colorBrush.Dispose();
		}

		private void MeasureColorItems(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = 16;
			e.ItemWidth = 16;
		}

		/// <summary>
		/// A normal click sets the pen colour with true and puts that colour's icon into toolbar
		/// slot 9. A right-click selection only sets the colour with false.
		/// </summary>
		private void ClickColorItems(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			Color penColor = colors[item.Index];
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetPenColor(penColor, true);
				imageListToolBarIcons.Images[9] = imageListColors.Images[item.Index];
				tbColor.ImageIndex = 9;
				toolBar1.Refresh();
			}
			else
			{
				canvas.SetPenColor(penColor, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Width menu
		/// <summary>
		/// Ten owner-drawn width items. Item index i stands for pen width i + 1, so widths run from
		/// 1 to 10.
		/// </summary>
		private void BuildContextMenuWidths()
		{
			for(int i = 0; i < 10; i++)
			{
				MenuItem item = new MenuItem();
				item.OwnerDraw = true;
				item.DrawItem += new DrawItemEventHandler(this.DrawWidthItems);
				item.MeasureItem += new MeasureItemEventHandler(this.MeasureWidthItems);
				item.Click += new System.EventHandler(this.ClickWidthItems);
				contextMenuWidths.MenuItems.Add(item);
			}
		}

		/// <summary>
		/// Draws a horizontal sample line at pen width Index + 1: black on the plain background,
		/// white on the highlight.
		/// </summary>
		private void DrawWidthItems(object sender, DrawItemEventArgs e)
		{
			Rectangle lineRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width - 2, e.Bounds.Height - 2);
			MenuItem item = (MenuItem)sender;
			Brush backBrush;
			Pen linePen;
			if((e.State & DrawItemState.Selected) == 0)
			{
				linePen = new Pen(Color.Black, item.Index + 1);
				backBrush = new SolidBrush(SystemColors.Control);
			}
			else
			{
				linePen = new Pen(Color.White, item.Index + 1);
				backBrush = new SolidBrush(SystemColors.Highlight);
			}
			e.Graphics.FillRectangle(backBrush, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
			backBrush.Dispose();
			// Middle of the inner rectangle. For a 20-pixel item, lineRect spans Y + 1 to Y + 19
			// with height 18, so lineY = Y + 19 − 9 = Y + 10.
			int lineY = lineRect.Bottom - lineRect.Height / 2;
			e.Graphics.DrawLine(linePen, new Point(lineRect.X + 4, lineY), new Point(lineRect.X + lineRect.Width - 2, lineY));
			linePen.Dispose();
		}

		private void MeasureWidthItems(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = 20;
			e.ItemWidth = 20;
		}

		/// <summary>
		/// Width 1 to 10 maps back to image index width − 1 in imageListWidths when the toolbar
		/// icon in slot 10 is replaced.
		/// </summary>
		private void ClickWidthItems(object sender, System.EventArgs e)
		{
			int width = ((MenuItem)sender).Index + 1;
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetPenWidth(width, true);
				imageListToolBarIcons.Images[10] = imageListWidths.Images[width - 1];
				tbWidth.ImageIndex = 10;
				toolBar1.Refresh();
			}
			else
			{
				canvas.SetPenWidth(width, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Control positions
		/// <summary>
		/// Computes MinimumSize from the title bar, menu labels and toolbar, and stacks the menu
		/// and canvas panels below the title bar. Localize runs it again after texts change.
		/// </summary>
		private void SetControlPositions()
		{
			// Initial maximize area. FrmMain_Resize and the maximize button later replace it with
			// the offset form.
			MaximizedBounds = Screen.GetWorkingArea(this);
			// The form must be at least as wide as the right edge of the last toolbar button, plus
			// 10 pixels.
			this.MinimumSize = new Size(tbWidth.Rectangle.Right + 10, this.MinimumSize.Height);

			// The title bar is as tall as the taller of the logo and the close button.
			panelControlBox.Height = pictureBoxLogo.Height > pictureBoxClose.Height ? pictureBoxLogo.Height : pictureBoxClose.Height;
			int imagesWidth = pictureBoxLogo.Width + pictureBoxMinimize.Width + pictureBoxMaximize.Width + pictureBoxClose.Width;
			// Sums the logo's left margin, the margin right of the close button, the two gaps
			// between adjacent buttons, 10 spare pixels and all four image widths. With the
			// designer sizes this is 5 + 6 − 1 − 1 + 10 + 245 = 264.
			int controlBoxWidth = pictureBoxLogo.Left + (panelControlBox.Width - pictureBoxClose.Right) + (pictureBoxMinimize.Right - pictureBoxMaximize.Left) + (pictureBoxMaximize.Right - pictureBoxClose.Left) + 10 + imagesWidth;
			if(this.MinimumSize.Width < controlBoxWidth)
			{
				this.MinimumSize = new Size(controlBoxWidth, this.MinimumSize.Height);
			}

			// The labels are chained 5 pixels apart from their actual right edges, so auto-sized
			// localized captions do not overlap.
			panelMainMenu.Top = panelControlBox.Bottom;
			lEdit.Left = lFile.Right + 5;
			lInsert.Left = lEdit.Right + 5;
			lOptions.Left = lInsert.Right + 5;
			lSession.Left = lOptions.Right + 5;
			panelToolBar.Height = 24;
			panelMainMenu.Height = panelToolBar.Bottom;

			// The minimum width also covers lSession, even though that label is hidden.
			int menuWidth = lSession.Right + 15;
			if(this.MinimumSize.Width < menuWidth)
			{
				this.MinimumSize = new Size(menuWidth, this.MinimumSize.Height);
			}

			panelCanvas.Top = panelMainMenu.Bottom;
			// The canvas panel fills the rest of the form, minus a 5-pixel bottom margin for the
			// resize strip.
			panelCanvas.Height = this.Height - panelCanvas.Top - 5;
			// Minimum height is the title bar plus the menu panel plus 30 pixels.
			this.MinimumSize = new Size(this.MinimumSize.Width, panelControlBox.Height + panelMainMenu.Height + 30);
		}
		#endregion

		#region Control box
		#region MouseDown
		/// <summary>
		/// Starts a title bar drag. The grab point is stored in the coordinates of the panel or
		/// logo that was pressed.
		/// </summary>
		private void panelControlBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			formMovable = true;
			mouseDownPoint = new Point(e.X, e.Y);
		}
		#endregion

		#region MouseMove
		private void panelControlBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The panel moves with the form, so the grab point stays under the cursor and the
			// delta is the distance to move. Grabbing at (50, 10) and moving to (53, 12) shifts
			// the form by (3, 2).
			if(e.Button == MouseButtons.Left && formMovable )
			{
				Point deltaPoint = new Point(e.X - mouseDownPoint.X, e.Y - mouseDownPoint.Y);
				this.Location = new Point(this.Location.X + deltaPoint.X, this.Location.Y + deltaPoint.Y);

				// Recomputes the maximize area and OwnerBounds the same way FrmMain_Resize does.
				int left = Screen.GetWorkingArea(this).X - Screen.GetBounds(this).X;
				int top = Screen.GetWorkingArea(this).Y - Screen.GetBounds(this).Y;
				MaximizedBounds = new Rectangle(new Point(left, top), Screen.GetWorkingArea(this).Size);
				int x = this.DesktopBounds.X + 6;
				int y = this.DesktopBounds.Y + canvas.Parent.Top + 1;
				if(Screen.FromControl(this).Equals(Screen.PrimaryScreen))
				{
					x = x + left;
					y = y + top;
				}
				canvas.OwnerBounds = new Rectangle(x, y, Cursor.Clip.Width - x, Cursor.Clip.Height - y);
			}
		}
		#endregion

		#region MouseUp
		/// <summary>
		/// Ends the drag, so later moves with the button up are ignored.
		/// </summary>
		private void panelControlBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			formMovable = false;
		}
		#endregion
		#endregion

		#region Resizeable form
		#region MouseDown
		/// <summary>
		/// Records the grab point and sets the cursor shape for the pressed edge. Nothing happens
		/// while the form is maximized.
		/// </summary>
		private void panelResize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && this.WindowState != FormWindowState.Maximized)
			{
				Panel currentPanel = (Panel)sender;
				if(currentPanel == panelRight)
				{
					mouseDownPoint = new Point(e.X,e.Y);
					Cursor.Current = Cursors.SizeWE;
				}
				else
					if(currentPanel == panelBottom)
				{
					mouseDownPoint = new Point(e.X,e.Y);
					Cursor.Current = Cursors.SizeNS;
				}
				else
					if(currentPanel == panelCorner)
				{
					mouseDownPoint = new Point(e.X,e.Y);
					Cursor.Current = Cursors.SizeNWSE;
				}
				else
					Cursor.Current = Cursors.Default;
			}
		}
		#endregion

		#region MouseMove
		/// <summary>
		/// Chooses the resize axes from the panel under the mouse and, while the left button is
		/// down, grows or shrinks the form by the drag distance.
		/// </summary>
		private void panelResize_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Which axis to resize
			bool resizeX = false;
			bool resizeY = false;
			bool resizeXY = false;

			//Set The correct cursor shape and decide which axis to resize
			if(this.WindowState != FormWindowState.Maximized)
			{
				Panel currentPanel = (Panel)sender;
				if(currentPanel == panelRight)
				{
					Cursor.Current = Cursors.SizeWE;
					if(e.Button == MouseButtons.Left)
					{
						formResizeable = true;
						resizeX = true;
					}
				}
				else
					if(currentPanel == panelBottom)
				{
					Cursor.Current = Cursors.SizeNS;
					if(e.Button == MouseButtons.Left)
					{
						formResizeable = true;
						resizeY = true;
					}
				}
				else
					if(currentPanel == panelCorner)
				{
					Cursor.Current = Cursors.SizeNWSE;
					if(e.Button == MouseButtons.Left)
					{
						formResizeable = true;
						resizeXY = true;
					}
				}
				else
					Cursor.Current = Cursors.Default;
			}
			//If Mouse Button down and formResizable becomes true it is time to resize
			if(e.Button == MouseButtons.Left && formResizeable == true)
			{
				// The delta is measured from the grab point inside the edge panel. The panels are
				// anchored right or bottom and move with the edge, so the grab point stays under
				// the cursor. A 500-wide form grabbed at x = 2 and dragged to x = 12 becomes 510
				// wide.
				Size newSize = new Size(this.Width + (e.X - mouseDownPoint.X), this.Height + (e.Y - mouseDownPoint.Y));
				// Each axis changes only if its panel allows it and the new size stays strictly
				// above MinimumSize.
				if(newSize.Width > MinimumSize.Width && ((resizeXY | resizeX) == true))
				{
					this.Width = newSize.Width;
				}
				if(newSize.Height > MinimumSize.Height && ((resizeXY | resizeY) == true))
				{
					this.Height = newSize.Height;
				}
				// Refresh repaints the form, and OnPaint rebuilds the rounded region for the new
				// size.
				Refresh();
			}
		}
		#endregion

		#region MouseUp
		/// <summary>
		/// Ends resizing and restores the default cursor.
		/// </summary>
		private void panelResize_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Cursor.Current = Cursors.Default;
			formResizeable = false;
		}
		#endregion
		#endregion

		#region ControlBox methods
		#region pictureBoxMinimize
		/// <summary>
		/// Minimize button images are 0 normal, 1 hover and 2 pressed. Hover applies only while no
		/// mouse button is down.
		/// </summary>
		private void pictureBoxMinimize_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.None)
			{
				((PictureBox)sender).Image = this.imageListMinimize.Images[1];
			}
		}

		private void pictureBoxMinimize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				((PictureBox)sender).Image = this.imageListMinimize.Images[2];
			}
		}

		private void pictureBoxMinimize_MouseLeave(object sender, System.EventArgs e)
		{
			((PictureBox)sender).Image = this.imageListMinimize.Images[0];
		}

		/// <summary>
		/// Minimizes the form.
		/// </summary>
		private void pictureBoxMinimize_Click(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}
		#endregion

		#region pictureBoxMaximize
		/// <summary>
		/// Shows the hover image and tooltip for restore when maximized, or for maximize otherwise.
		/// The tooltip text comes from the resources.
		/// </summary>
		private void pictureBoxMaximize_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox currentPicture = (PictureBox)sender;
			
			if(this.WindowState == FormWindowState.Maximized)
			{
				if(e.Button == MouseButtons.None)
				{
					currentPicture.Image = this.imageListRestore.Images[1];
				}
				controlBoxToolTips.SetToolTip(this.pictureBoxMaximize, getLocalizedText("ToolTipRestore"));
			}
			else
			{
				if(e.Button == MouseButtons.None)
				{
					currentPicture.Image = this.imageListMaximize.Images[1];
				}
				controlBoxToolTips.SetToolTip(this.pictureBoxMaximize, getLocalizedText("ToolTipMaximize"));
			}
		}

		/// <summary>
		/// The pressed image follows the current window state in the same way.
		/// </summary>
		private void pictureBoxMaximize_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				PictureBox currentPicture = (PictureBox)sender;
				
				if(this.WindowState != FormWindowState.Maximized)
				{
					currentPicture.Image = this.imageListMaximize.Images[2];
				}
				else
				{
					currentPicture.Image = this.imageListRestore.Images[2];
				}
			}
		}

		/// <summary>
		/// Leaving the button restores the normal image for the current state.
		/// </summary>
		private void pictureBoxMaximize_MouseLeave(object sender, System.EventArgs e)
		{
			PictureBox currentPicture = (PictureBox)sender;
			
			if(this.WindowState != FormWindowState.Maximized)
			{
				currentPicture.Image = this.imageListMaximize.Images[0];
			}
			else
			{
				currentPicture.Image = this.imageListRestore.Images[0];
			}
		}

		/// <summary>
		/// Double-clicking the title bar also toggles the state. Before maximizing, the maximize
		/// area is recomputed for the screen the form is on, so it fills that screen's working
		/// area.
		/// </summary>
		private void pictureBoxMaximize_Click(object sender, System.EventArgs e)
		{
			if(this.WindowState == FormWindowState.Maximized)
			{
				this.WindowState = FormWindowState.Normal;
				controlBoxToolTips.SetToolTip(this.pictureBoxMaximize, getLocalizedText("ToolTipMaximize"));
				pictureBoxMaximize.Image = this.imageListMaximize.Images[0];
			}
			else
			{
				int left = Screen.GetWorkingArea(this).X - Screen.GetBounds(this).X;
				int top = Screen.GetWorkingArea(this).Y - Screen.GetBounds(this).Y;
				MaximizedBounds = new Rectangle(new Point(left, top), Screen.GetWorkingArea(this).Size);
				this.WindowState = FormWindowState.Maximized;
				controlBoxToolTips.SetToolTip(this.pictureBoxMaximize, getLocalizedText("ToolTipRestore"));
				pictureBoxMaximize.Image = this.imageListRestore.Images[0];
			}
			this.Refresh();
		}
		#endregion

		#region pictureBoxClose
		/// <summary>
		/// Close button images follow the same 0/1/2 scheme as the minimize button.
		/// </summary>
		private void pictureBoxClose_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.None)
			{
				((PictureBox)sender).Image = this.imageListClose.Images[1];
			}
		}
		
		private void pictureBoxClose_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				((PictureBox)sender).Image = this.imageListClose.Images[2];
			}
		}
		
		private void pictureBoxClose_MouseLeave(object sender, System.EventArgs e)
		{
			((PictureBox)sender).Image = this.imageListClose.Images[0];
		}
		
		/// <summary>
		/// Does not close the form itself: it raises ClientSendCloseEvent and lets the handler
		/// decide. Main's handler calls Close.
		/// </summary>
		private void pictureBoxClose_Click(object sender, System.EventArgs e)
		{
			isRequestingClose = true;
			ClientSendCloseEvent();
		}
		#endregion
		#endregion

		#region Label mouse methods
		/// <summary>
		/// Menu labels take the system highlight colours while hovered.
		/// </summary>
		private void label_MouseEnter(object sender, System.EventArgs e)
		{
			Label label = (Label)sender;
			label.BackColor = SystemColors.Highlight;
			label.ForeColor = SystemColors.HighlightText;
		}

		/// <summary>
		/// Restores the form's background and black text when the pointer leaves.
		/// </summary>
		private void label_MouseLeave(object sender, System.EventArgs e)
		{
			Label label = (Label)sender;
			label.BackColor = this.BackColor;
			label.ForeColor = Color.Black;
		}
		#endregion

		#region Nulling methods
		/// <summary>
		/// Every menu and toolbar action ends here, so the next menu click is treated as a normal
		/// one rather than a right-click choice.
		/// </summary>
		private void nullRightMouseDownOnPoint()
		{
			canvas.IsRightMouseDown = false;
		}
		#endregion

		#region Menustrip
		#region File
		/// <summary>
		/// Opens the File menu just below its label, in panelMainMenu coordinates.
		/// </summary>
		private void lFile_Click(object sender, System.EventArgs e)
		{
			contextMenuFile.Show(panelMainMenu, new Point(lFile.Left, lFile.Bottom));
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// abort means "go ahead". With unsaved changes (UndoStatus or ReceivedStatus), Yes
		/// proceeds only if saving succeeds, No proceeds without saving, and Cancel stops.
		/// </summary>
		private void mnuItemFileNew_Click(object sender, System.EventArgs e)
		{
			bool abort = true;
			if(canvas.UndoStatus || canvas.ReceivedStatus)
			{
				switch(MessageBox.Show(this, FileModifiedMessage1+" "+filePath+FileModifiedMessage2, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
				{
					case DialogResult.Yes:
						abort = SaveDocument(SaveType.Save);
						break;
					case DialogResult.Cancel:
						abort = false;
						break;
				}
			}
			if(abort == true)
			{
				canvas.ClearGraphList();
				canvas.Refresh();
				// SendAll runs after the list is cleared, so whatever it sends reflects the empty
				// drawing.
				canvas.SendAll();
				// Resets the name and both change flags, so the next New or Open does not prompt
				// again.
				filePath = FileDefaultName;
				canvas.UndoStatus = false;
				canvas.ReceivedStatus = false;
			}
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// Uses the same prompt as New. Sending and flag resets happen only when OpenDocument
		/// actually loaded a file.
		/// </summary>
		private void mnuItemFileOpen_Click(object sender, System.EventArgs e)
		{
			bool abort = true;
			if(canvas.UndoStatus || canvas.ReceivedStatus)
			{
				switch(MessageBox.Show(this, FileModifiedMessage1+" "+filePath+FileModifiedMessage2, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
				{
					case DialogResult.Yes:
						abort = SaveDocument(SaveType.Save);
						break;
					case DialogResult.Cancel:
						abort = false;
						break;
				}
			}
			if(abort == true && OpenDocument())
			{
				canvas.SendAll();
				canvas.UndoStatus = false;
				canvas.ReceivedStatus = false;
			}
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// A plain Save falls back to the Save As dialog when filePath does not name an existing
		/// file.
		/// </summary>
		private void mnuItemFileSave_Click(object sender, System.EventArgs e)
		{
			SaveDocument(SaveType.Save);
			nullRightMouseDownOnPoint();
		}

		private void mnuItemFileSaveAsProject_Click(object sender, System.EventArgs e)
		{
			SaveDocument(SaveType.SaveAs);
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// Disables the whole form while the picture save dialog is open. The finally block
		/// re-enables it even if saving throws.
		/// </summary>
		private void SaveAsPictureDialogThread()
		{
			this.Enabled = false;

			try 
			{
				saveFileDialog1.FileName = FileSaveName;
				saveFileDialog1.Filter = FileFilterPicture;
				if(saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					canvas.UnSelectAll();
					canvas.DrawBitmap = true;
					canvas.Refresh();
					// FilterIndex is 1-based and follows the pair order in FileFilterPicture: 1
					// bmp, 2 jpg, 3 gif, 4 tiff, 5 png. A localized filter must keep that order.
					switch(saveFileDialog1.FilterIndex)
					{
						case 1:
							canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
							break;
						case 2:
							canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
							break;
						case 3:
							canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Gif);
							break;
						case 4:
							canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Tiff);
							break;
						case 5:
							canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Png);
							break;
					}
				}
			}
			finally
			{
			    this.Enabled = true;
			}
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// The same picture export as above, run on the UI thread without disabling the form. The
		/// canvas is unselected, switched to DrawBitmap and refreshed before canvas.Drawing is
		/// saved.
		/// </summary>
		private void mnuItemFileSaveAsPicture_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.FileName = FileSaveName;
			saveFileDialog1.Filter = FileFilterPicture;
			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				canvas.UnSelectAll();
				canvas.DrawBitmap = true;
				canvas.Refresh();
				switch(saveFileDialog1.FilterIndex)
				{
					case 1:
						canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case 2:
						canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case 3:
						canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Gif);
						break;
					case 4:
						canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Tiff);
						break;
					case 5:
						canvas.Drawing.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Png);
						break;
				}
			}
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// Exit works like the close button: it only requests closing through ClientSendCloseEvent.
		/// </summary>
		private void mnuItemFileExit_Click(object sender, System.EventArgs e)
		{
			isRequestingClose = true;
			ClientSendCloseEvent();
		}
		#endregion

		#region Edit
		/// <summary>
		/// Builds a fresh merged Edit menu (Undo, a separator, then the edit items) and shows it
		/// under the label. The previous merged menu is disposed first.
		/// </summary>
		private void lEdit_Click(object sender, System.EventArgs e)
		{
			if(currentMergeMenu != null)
			{
				currentMergeMenu.Dispose();
			}
			currentMergeMenu = new ContextMenu();
			currentMergeMenu.MergeMenu(contextMenuUndo);
			currentMergeMenu.MergeMenu(contextMenuSeparator);
			currentMergeMenu.MergeMenu(contextMenuEdit);
			currentMergeMenu.Show(panelMainMenu, new Point(lEdit.Left, lEdit.Bottom) );
			nullRightMouseDownOnPoint();
		}

		#region Undo
		/// <summary>
		/// Undo is enabled and disabled by canvas_UndoEnabled.
		/// </summary>
		private void mnuItemUndo_Click(object sender, System.EventArgs e)
		{
			canvas.Undo();
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Cut
		private void mnuItemEditCut_Click(object sender, System.EventArgs e)
		{
			canvas.CutToClipboard();
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Copy
		private void mnuItemEditCopy_Click(object sender, System.EventArgs e)
		{
			canvas.CopyToClipboard();
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Paste
		private void mnuItemEditPaste_Click(object sender, System.EventArgs e)
		{
			canvas.PasteFromClipboard();
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Delete
		/// <summary>
		/// Deletes the selected items, then repaints the canvas.
		/// </summary>
		private void mnuItemEditDelete_Click(object sender, System.EventArgs e)
		{
			canvas.DeleteSelected();
			nullRightMouseDownOnPoint();
			this.canvas.Refresh();
		}
		#endregion

		#region BringToFront
		/// <summary>
		/// Bring to front and send to back act on the canvas selection.
		/// </summary>
		private void mnuItemEditBringToFront_Click(object sender, System.EventArgs e)
		{
			canvas.SetBringToFront();
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region SendToBack
		private void mnuItemEditSendToBack_Click(object sender, System.EventArgs e)
		{
			canvas.SetSendToBack();
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region SelectAll
		/// <summary>
		/// Selects everything, then repaints.
		/// </summary>
		private void mnuItemEditSelectAll_Click(object sender, System.EventArgs e)
		{
			canvas.SelectAll();
			nullRightMouseDownOnPoint();
			this.canvas.Refresh();
		}
		#endregion
		#endregion

		#region Insert
		/// <summary>
		/// Shows the Insert menu under its label.
		/// </summary>
		private void lInsert_Click(object sender, System.EventArgs e)
		{
			contextMenuInsert.Show(panelMainMenu, new Point(lInsert.Left, lInsert.Bottom) );
			nullRightMouseDownOnPoint();
		}

		#region InsertPictureFromFile
		/// <summary>
		/// Switches to the Select tool through the toolbar handler, so the pushed buttons update
		/// too, then places the chosen image at (0, 0).
		/// </summary>
		private void mnuItemInsertPictureFromFile_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = FileFilterInsertFromFile;
			openFileDialog1.FileName = "";
			if(this.openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				toolBar1_ButtonClick(tbSelect, new ToolBarButtonClickEventArgs(tbSelect));
				canvas.SetPictureImage(new Bitmap(openFileDialog1.FileName), 0, 0);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region InsertPictureFromClipboard
		/// <summary>
		/// The worker thread is STA, which clipboard access requires. ProcessPictureFromClipboard
		/// re-posts itself to the UI thread, though, so the clipboard is read there and the worker
		/// ends at once.
		/// </summary>
		private void mnuItemInsertPictureFromClipboard_Click(object sender, System.EventArgs e)
		{
			// The closure captures sender and e so they reach the re-posted call.
			m_cProcessThread = new Thread(new ThreadStart(delegate { this.ProcessPictureFromClipboard(sender, e); }));
			m_cProcessThread.SetApartmentState(ApartmentState.STA);
			m_cProcessThread.Start();
		}

		private void ProcessPictureFromClipboard(object sender, System.EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke( new delegate_ProcessPictureFromClipboard(ProcessPictureFromClipboard), new object[] {sender, e});
				return;
			}

			// Only Bitmap data is inserted. With any other clipboard content, only the right-click
			// flag is cleared.
			if(Clipboard.GetDataObject().GetDataPresent(DataFormats.Bitmap))
			{
				toolBar1_ButtonClick(tbSelect, new ToolBarButtonClickEventArgs(tbSelect));
				canvas.SetPictureImage((System.Drawing.Bitmap)Clipboard.GetDataObject().GetData(DataFormats.Bitmap), 0 ,0);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion
		#endregion

		#region Options
		/// <summary>
		/// Builds Options from Background, a Color submenu with 40 cloned swatches, a Width submenu
		/// with 10 cloned widths, and the Text menu. The clones keep their draw and click handlers,
		/// so they behave like the toolbar dropdown items.
		/// </summary>
		private void lOptions_Click(object sender, System.EventArgs e)
		{
			if(currentMergeMenu != null)
			{
				currentMergeMenu.Dispose();
			}
			currentMergeMenu = new ContextMenu();
			currentMergeMenu.MergeMenu(contextMenuBackground);
			ContextMenu coloring = new ContextMenu();
			coloring.MergeMenu(contextMenuColor);
			for(int i = 0; i < contextMenuColors.MenuItems.Count; i++)
				coloring.MenuItems[0].MenuItems.Add(contextMenuColors.MenuItems[i].CloneMenu());
			currentMergeMenu.MergeMenu(coloring);
			ContextMenu widthing = new ContextMenu();
			widthing.MergeMenu(contextMenuWidth);
			for(int i = 0; i < contextMenuWidths.MenuItems.Count; i++)
				widthing.MenuItems[0].MenuItems.Add(contextMenuWidths.MenuItems[i].CloneMenu());
			currentMergeMenu.MergeMenu(widthing);
			currentMergeMenu.MergeMenu(contextMenuText);

			currentMergeMenu.Show(panelMainMenu, new Point(lOptions.Left, lOptions.Bottom) );
			nullRightMouseDownOnPoint();
		}

		#region Background
		#region BackgroundFromFile
		/// <summary>
		/// Loads a picture file as the canvas background.
		/// </summary>
		private void mnuItemBackgroundFromFile_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.Filter = FileFilterInsertFromFile;
			openFileDialog1.FileName = "";
			if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				canvas.SetBackgroundImage(new Bitmap(openFileDialog1.FileName), true, true);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region BackgroundFromClipboard
		/// <summary>
		/// Same thread pattern as inserting a picture: an STA worker that immediately hands the
		/// work back to the UI thread.
		/// </summary>
		private void mnuItemBackgroundFromClipboard_Click(object sender, System.EventArgs e)
		{
			m_cProcessThread = new Thread(new ThreadStart(this.ProcessBackgroundFromClipboard));
			m_cProcessThread.SetApartmentState(ApartmentState.STA);
			m_cProcessThread.Start();
		}

		private void ProcessBackgroundFromClipboard()
		{
			if (InvokeRequired)
			{
				BeginInvoke( new delegate_ProcessBackgroundFromClipboard(ProcessBackgroundFromClipboard));
				return;
			}

			// Only Bitmap clipboard data becomes the background.
			if(Clipboard.GetDataObject().GetDataPresent(DataFormats.Bitmap))
			{
				canvas.SetBackgroundImage((System.Drawing.Bitmap)Clipboard.GetDataObject().GetData(DataFormats.Bitmap), true, true);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region BackgroundClear
		private void mnuItemBackgroundClear_Click(object sender, System.EventArgs e)
		{
			// A null image removes the current background.
			canvas.SetBackgroundImage(null, true, true);
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region BackgroundAutomatically
		/// <summary>
		/// Toggles the check mark and passes it straight to canvas.IsAutoPaste. m_AutoPaste is not
		/// updated here.
		/// </summary>
		private void mnuItemBackgroundAutomatically_Click(object sender, System.EventArgs e)
		{
			mnuItemBackgroundAutomatically.Checked = !mnuItemBackgroundAutomatically.Checked;
			canvas.IsAutoPaste = mnuItemBackgroundAutomatically.Checked;
			nullRightMouseDownOnPoint();
		}
		#endregion
		#endregion

		#region Color (Handled via menuicons and coloricons)
		#endregion

		#region Width (Handled via menuicons and widthicons)
		#endregion
		
		#region Text
		#region Font
		#region Arial
		/// <summary>
		/// All six font-family handlers follow this pattern. A normal click sets the family with
		/// true and moves the single check mark; a right-click choice only sets it with false.
		/// </summary>
		private void mnuItemFontFamilyArial_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_ARIAL), true);
				UncheckMenuItemFontFamily();
				mnuItemFontFamilyArial.Checked = true;
			}
			else
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_ARIAL), false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region CourierNew
		private void mnuItemFontFamilyCourierNew_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_COURIERNEW), true);
				UncheckMenuItemFontFamily();
				mnuItemFontFamilyCourierNew.Checked = true;
			}
			else
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_COURIERNEW), false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region MSSansSerif
		private void mnuItemFontFamilyMSSansSerif_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_MICROSOFTSANSSERIF), true);
				UncheckMenuItemFontFamily();
				mnuItemFontFamilyMSSansSerif.Checked = true;
			}
			else
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_MICROSOFTSANSSERIF), false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Tahoma
		private void mnuItemFontFamilyTahoma_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_TAHOMA), true);
				UncheckMenuItemFontFamily();
				mnuItemFontFamilyTahoma.Checked = true;
			}
			else
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_TAHOMA), false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region TimesNewRoman
		private void mnuItemFontFamilyTimesNewRoman_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_TIMESNEWROMAN), true);
				UncheckMenuItemFontFamily();
				mnuItemFontFamilyTimesNewRoman.Checked = true;
			}
			else
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_TIMESNEWROMAN), false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Verdana
		private void mnuItemFontFamilyVerdana_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_VERDANA), true);
				UncheckMenuItemFontFamily();
				mnuItemFontFamilyVerdana.Checked = true;
			}
			else
			{
				canvas.SetFontFamily(GetFontFamily(FONT_FAMILY_VERDANA), false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Uncheck fontfamily
		/// <summary>
		/// Clears every family check so the caller can set exactly one.
		/// </summary>
		private void UncheckMenuItemFontFamily()
		{
			mnuItemFontFamilyArial.Checked = false;
			mnuItemFontFamilyCourierNew.Checked = false;
			mnuItemFontFamilyMSSansSerif.Checked = false;
			mnuItemFontFamilyTahoma.Checked = false;
			mnuItemFontFamilyTimesNewRoman.Checked = false;
			mnuItemFontFamilyVerdana.Checked = false;
		}
		#endregion FontFamily

		/// <summary>
		/// A new FontFamily object is created on each call. The constructor throws
		/// ArgumentException when the family is not installed.
		/// </summary>
		private FontFamily GetFontFamily(string familyName)
		{
			return new FontFamily(familyName);
		}
		#endregion

		#region Size
		/// <summary>
		/// One handler serves all five size items. Size = Index × 2 + 8, so index 0 gives 8, index
		/// 2 gives 12 and index 4 gives 16, matching the captions only while the items keep that
		/// order.
		/// </summary>
		private void mnuItemFontSize_Click(object sender, System.EventArgs e)
		{
			MenuItem clickedItem = ((MenuItem)sender);
			if(canvas.IsRightMouseDown == false)
			{
				UncheckMenuItemFontSize();
				canvas.SetFontSize((clickedItem.Index*2+8), true);
				clickedItem.Checked = true;
			}
			else
			{
				canvas.SetFontSize((clickedItem.Index*2+8), false);
			}
			nullRightMouseDownOnPoint();
		}

		/// <summary>
		/// Clears all size checks before the clicked item is checked.
		/// </summary>
		private void UncheckMenuItemFontSize()
		{
			mnuItemFontSize8.Checked = false;
			mnuItemFontSize10.Checked = false;
			mnuItemFontSize12.Checked = false;
			mnuItemFontSize14.Checked = false;
			mnuItemFontSize16.Checked = false;
		}
		#endregion size

		#region Style
		#region Bold
		/// <summary>
		/// Each style item passes a single FontStyle value, so picking Bold replaces Italic or
		/// Regular rather than combining with them.
		/// </summary>
		private void mnuItemFontStyleBold_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontStyle(FontStyle.Bold, true);
				UncheckMenuItemFontStyle();
				mnuItemFontStyleBold.Checked = true;
			}
			else
			{
				canvas.SetFontStyle(FontStyle.Bold, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion
		
		#region Italic
		private void mnuItemFontStyleItalic_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontStyle(FontStyle.Italic, true);
				UncheckMenuItemFontStyle();
				mnuItemFontStyleItalic.Checked = true;
			}
			else
			{
				canvas.SetFontStyle(FontStyle.Italic, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Regular
		private void mnuItemFontStyleRegular_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontStyle(FontStyle.Regular, true);
				UncheckMenuItemFontStyle();
				mnuItemFontStyleRegular.Checked = true;
			}
			else
			{
				canvas.SetFontStyle(FontStyle.Regular, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Underline
		private void mnuItemFontStyleUnderline_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontStyle(FontStyle.Underline, true);
				UncheckMenuItemFontStyle();
				mnuItemFontStyleUnderline.Checked = true;
			}
			else
			{
				canvas.SetFontStyle(FontStyle.Underline, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Strikeout
		private void mnuItemFontStyleStrikeout_Click(object sender, System.EventArgs e)
		{
			if(canvas.IsRightMouseDown == false)
			{
				canvas.SetFontStyle(FontStyle.Strikeout, true);
				UncheckMenuItemFontStyle();
				mnuItemFontStyleStrikeout.Checked = true;
			}
			else
			{
				canvas.SetFontStyle(FontStyle.Strikeout, false);
			}
			nullRightMouseDownOnPoint();
		}
		#endregion

		#region Uncheck fontstyle
		/// <summary>
		/// Clears all style checks so exactly one ends up checked.
		/// </summary>
		private void UncheckMenuItemFontStyle()
		{
			mnuItemFontStyleBold.Checked = false;
			mnuItemFontStyleItalic.Checked = false;
			mnuItemFontStyleRegular.Checked = false;
			mnuItemFontStyleUnderline.Checked = false;
			mnuItemFontStyleStrikeout.Checked = false;
		}
		#endregion
		#endregion style
		#endregion 
		#endregion options
		#endregion

		#region Session
		/// <summary>
		/// The Session label is hidden and disabled in the layout, and its click handler has no
		/// body.
		/// </summary>
		private void lSession_Click(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Toolbuttons
		#region Click
		/// <summary>
		/// Only the eight tool buttons switch the canvas tool. Separators, the hidden list button
		/// and the colour and width dropdown buttons fall through, and only the pushed states are
		/// refreshed.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == tbSelect)
			{
				CommandSelect();
			}
			else 
				if(e.Button == tbLine)
			{
				CommandLine();
			}
			else 
				if(e.Button == tbArrow)
			{
				CommandArrow();
			}
			else 
				if(e.Button == tbRectangle)
			{
				CommandRectangle();
			}
			else 
				if(e.Button == tbEllipse)
			{
				CommandEllipse();
			}
			else 
				if(e.Button == tbFreeHand)
			{
				CommandFreeHand();
			}
			else 
				if(e.Button == tbText)
			{
				CommandText();
			}
			else 
				if(e.Button == tbPointer)
			{
				CommandPointer();
			}
			// Pushed states come from canvas.ActiveUtil, so only the active tool's button appears
			// pressed.
			tbSelect.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Select);
			tbLine.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Line);
			tbArrow.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Arrow);
			tbRectangle.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Rectangle);
			tbEllipse.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Ellipse);
			tbFreeHand.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Freehand);
			tbText.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Text);
			tbPointer.Pushed = (canvas.ActiveUtil == DrawControl.Canvas.UtilType.Pointer);
			nullRightMouseDownOnPoint();
		}
		#endregion
		#region Actions
		/// <summary>
		/// Each Command method selects one tool on the canvas.
		/// </summary>
		void CommandSelect()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Select);
		}

		void CommandLine()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Line);
		}

		void CommandArrow()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Arrow);
		}

		void CommandRectangle()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Rectangle);
		}

		void CommandEllipse()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Ellipse);
		}

		void CommandFreeHand()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Freehand);
		}

		void CommandText()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Text);
		}

		void CommandPointer()
		{
			canvas.SetActiveUtil(DrawControl.Canvas.UtilType.Pointer);
		}
		#endregion
		#endregion

		#region Connect/Disconnect
		/// <summary>
		/// Marks the canvas as connected. FrmMain_Closing and CloseGUI check this flag before
		/// disconnecting.
		/// </summary>
		public void Client_Connected()
		{
			canvas.Connected = true;
		}
		
		/// <summary>
		/// Raises ClientSendMsgEvent, which therefore needs a subscriber.
		/// </summary>
		public void Client_Disconnected()
		{
			canvas.Connected = false;
			ClientSendMsgEvent("WhiteboardClient Disconnected!");
		}
		#endregion
		#region public CloseGUI
		/// <summary>
		/// Callable from any thread, as it re-posts itself to the UI thread. It unlocks,
		/// disconnects and leaves the clipboard chain, but does not close the window.
		/// </summary>
		public void CloseGUI()
		{
			if(this.InvokeRequired == true)
			{
				this.BeginInvoke(new CloseGUIDelegate(this.CloseGUI));
				return;
			}
			LockForm = false;
			if(canvas.Connected == true)
			{
				Client_Disconnected();
			}
			UnregisterClipboardViewer();
		}
		#endregion

		#region public DataReceived
		/// <summary>
		/// Null payloads are dropped. Anything else goes to canvas.Received.
		/// </summary>
		public void DataReceived(Object data)
		{
			if(data != null)
			{
				canvas.Received(data);
			}
		}
		#endregion

		#region canvas_GraphAdded
		/// <summary>
		/// Each graph the canvas adds is forwarded through ClientSendObjectEvent.
		/// </summary>
		private void canvas_GraphAdded(GraphBase graph)
		{
			ClientSendObjectEvent (graph);
		}
		#endregion

		#region canvas_GraphChanged
		/// <summary>
		/// Change lists from the canvas are forwarded through ClientSendDataEvent.
		/// </summary>
		private void canvas_GraphChanged(System.Collections.ArrayList message)
		{
			ClientSendDataEvent(message);
		}
		#endregion canvas_GraphChanged

		#region canvas_PasteEnabled
		/// <summary>
		/// Paste is enabled or disabled in both places it appears: the Edit menu and the canvas
		/// background menu.
		/// </summary>
		private void canvas_PasteEnabled(bool pasteEnabled)
		{
			mnuItemPaste.Enabled = pasteEnabled;
			mnuItemEditPaste.Enabled = pasteEnabled;
		}
		#endregion

		#region canvas_UndoEnabled
		/// <summary>
		/// Enables or disables Undo as the canvas reports.
		/// </summary>
		private void canvas_UndoEnabled(bool undoEnabled)
		{
			mnuItemUndo.Enabled = undoEnabled;
		}
		#endregion

		#region canvas_ShowContextMenu
		/// <summary>
		/// whichMenu picks the merged menu: 0 Paste and Background; 1 Edit; 2 Edit and Change
		/// pointer; 3 Edit, Color and Text; 4 Edit, Color and Width. Any other value disposes the
		/// old menu and shows nothing.
		/// </summary>
		private void canvas_ShowContextMenu(int whichMenu, Point point)
		{
			if(currentMergeMenu != null)
			{
				currentMergeMenu.Dispose();
			}
			// Only y is shifted, by the heights of the title bar and main menu panels, before the
			// menu is shown in form coordinates.
			Point movedPoint = new Point(point.X, point.Y+panelControlBox.Height+panelMainMenu.Height);
			switch(whichMenu)
			{
				case 0:
					currentMergeMenu = new ContextMenu();
					currentMergeMenu.MergeMenu(contextMenuPaste);
					currentMergeMenu.MergeMenu(contextMenuSeparator);
					currentMergeMenu.MergeMenu(contextMenuBackground);
					currentMergeMenu.Show(this, movedPoint);
					break;
				case 1:
					currentMergeMenu = new ContextMenu();
					currentMergeMenu.MergeMenu(contextMenuEdit);
					currentMergeMenu.Show(this, movedPoint);
					break;
				case 2:
					currentMergeMenu = new ContextMenu();
					currentMergeMenu.MergeMenu(contextMenuEdit);
					currentMergeMenu.MergeMenu(contextMenuSeparator);
					currentMergeMenu.MergeMenu(contextMenuPointerChange);
					currentMergeMenu.Show(this, movedPoint);
					break;
				case 3:
					currentMergeMenu = new ContextMenu();
					currentMergeMenu.MergeMenu(contextMenuEdit);
					currentMergeMenu.MergeMenu(contextMenuSeparator);
					ContextMenu colorMenu = new ContextMenu();
					colorMenu.MergeMenu(contextMenuColor);
					// Each right-click colour submenu gets fresh clones of all 40 swatches, in
					// order, so their indexes still match colors.
					for(int i = 0; i < contextMenuColors.MenuItems.Count; i++)
						colorMenu.MenuItems[0].MenuItems.Add(contextMenuColors.MenuItems[i].CloneMenu());
					currentMergeMenu.MergeMenu(colorMenu);
					currentMergeMenu.MergeMenu(contextMenuText);
					currentMergeMenu.Show(this, movedPoint);
					break;

				case 4:
					currentMergeMenu = new ContextMenu();
					currentMergeMenu.MergeMenu(contextMenuEdit);
					currentMergeMenu.MergeMenu(contextMenuSeparator);
					ContextMenu colorMenu2 = new ContextMenu();
					colorMenu2.MergeMenu(contextMenuColor);
					for(int i = 0; i < contextMenuColors.MenuItems.Count; i++)
						colorMenu2.MenuItems[0].MenuItems.Add(contextMenuColors.MenuItems[i].CloneMenu());
					currentMergeMenu.MergeMenu(colorMenu2);
					ContextMenu widthMenu = new ContextMenu();
					widthMenu.MergeMenu(contextMenuWidth);
					for(int i = 0; i < contextMenuWidths.MenuItems.Count; i++)
						widthMenu.MenuItems[0].MenuItems.Add(contextMenuWidths.MenuItems[i].CloneMenu());
					currentMergeMenu.MergeMenu(widthMenu);
					currentMergeMenu.Show(this, movedPoint);
					break;
			}
		}
		#endregion

		#region Clipboard processes
		#region Register clipboardviewer
		/// <summary>
		/// Called from Load, once the window handle exists. Off the UI thread it re-posts itself.
		/// </summary>
		private void RegisterClipboardViewer()
		{
			if (this.InvokeRequired == true)
			{
				this.BeginInvoke(new delegate_RegisterClipboardViewer(this.RegisterClipboardViewer));
				return;
			}
			// Stores the handle returned by SetClipboardViewer, which may be zero when no other
			// viewer is in the chain.
			ClipboardViewerNext = FrmMain.SetClipboardViewer(this.Handle);
		}
		#endregion

		#region Unregister clipboardviewer
		/// <summary>
		/// Removes this window from the chain and links its predecessor to ClipboardViewerNext.
		/// </summary>
		private void UnregisterClipboardViewer()
		{
			if (this.InvokeRequired == true)
			{
				this.BeginInvoke(new delegate_UnregisterClipboardViewer(this.UnregisterClipboardViewer));
				return;
			}
			ChangeClipboardChain(this.Handle, ClipboardViewerNext);
		}
		#endregion
		#endregion

		#region WndProc
		/// <summary>
		/// Handles clipboard chain upkeep and session end, and passes everything else to the base
		/// form.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_DRAWCLIPBOARD:
					try
					{
						// Failures in the canvas are swallowed so the notification still reaches
						// the next viewer.
						canvas.ClipboardChanged();
					}
					catch(Exception){}
					// Pass the message on to the next viewer in the chain
					SendMessage(ClipboardViewerNext, m.Msg, m.WParam, m.LParam);
					break;
				case WM_CHANGECBCHAIN:
					// If the next viewer is the one that is being removed, make the
					// next viewer the one defined in this message.
					if (m.WParam == this.ClipboardViewerNext)
					{
						ClipboardViewerNext = m.LParam;
					}
					// Otherwise, pass the message along.
					else
					{
						SendMessage(ClipboardViewerNext, m.Msg, m.WParam, m.LParam);
					}
					break;
				case WM_QUERYENDSESSION:
					// Catch messages from GUI to shut down! The form's own closing runs first, while it still has its canvas
					base.WndProc(ref m);
					// After the base handler, the canvas reference is dropped and the form
					// disposed. The return skips the final base.WndProc, so the message is not
					// handled twice.
					canvas = null;
					Dispose(true);
					return;
				// WM_DESTROY breaks out of the switch and reaches base.WndProc like any other
				// message.
				case WM_DESTROY:
					break;
			}

			base.WndProc(ref m);
		}
		#endregion

		/// <summary>
		/// Polls the window text once a second. When it contains " - ", the part before the first
		/// occurrence goes to nameLabel; for example, "Board - Host" shows "Board". Without the
		/// separator, the label is left as it is.
		/// </summary>
		private void TitleCheckerThread()
		{
			try
			{
				while(bTitleCheckerRun == true)
				{
					int pos = this.Text.IndexOf(" - ");
					if(pos < 0)
					{
						Thread.Sleep(1000);
					}
					else
					{
						SetTitleName(this.Text.Substring(0, pos));
						Thread.Sleep(1000);
					}
				}
			}
			catch(ThreadAbortException)
			{
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on the polling thread first, then re-posts itself so the label is set on the UI
		/// thread.
		/// </summary>
		private void SetTitleName(string text)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new delegateSetTitelText(this.SetTitleName), new object[] {text});
				return;
			}

			nameLabel.Text = text;
		}

		#region Serialize


		#region OpenDocument
		/// <summary>
		/// Shows the project open dialog and deserializes the file with a BinaryFormatter whose
		/// Binder is GraphListBinder. Returns true only after a successful load. Errors are shown
		/// in a message box and false is returned.
		/// </summary>
		private bool OpenDocument()
		{
			openFileDialog1.FileName = "";
			openFileDialog1.Filter = FileFilterProject;
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				try
				{
					using(Stream stream = new FileStream(openFileDialog1.FileName, FileMode.Open, FileAccess.Read))
					{
						SerializationEventArgs sea = new SerializationEventArgs(new BinaryFormatter() { Binder = new GraphListBinder() }, stream, openFileDialog1.FileName);
						canvas.GraphList = (GraphList)sea.Formatter.Deserialize(sea.SerializationStream);
						// A freshly loaded document is not considered modified, and filePath is
						// updated only on success.
						canvas.ReceivedStatus = false;
						canvas.Refresh();
						filePath = openFileDialog1.FileName;
						return true;
					}
				}
				catch(Exception exception)
				{
					MessageBox.Show(this, exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return false;
		}
		#endregion

		#region SaveDocument

		/// <summary>
		/// Like SaveAsPictureDialogThread: the form is disabled while asking for a project name,
		/// then the file is written as a plain Save to that name.
		/// </summary>
		private void SaveDocumentDialogThread()
		{
			this.Enabled = false;
			try
			{
				saveFileDialog1.FileName = FileSaveName;
				saveFileDialog1.Filter = FileFilterProject;
				if(saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					filePath = saveFileDialog1.FileName;
					SaveDocument(SaveType.Save);
				}
			}
			finally
			{
				this.Enabled = true;
			}
		}
		#endregion

		/// <summary>
		/// Save writes to filePath. SaveAs asks for a new path first.
		/// </summary>
		private enum SaveType
		{
			Save,
			SaveAs
		}
		/// <summary>
		/// Returns true only when the file was written. FileMode.Create truncates an existing file.
		/// Only ReceivedStatus is reset here; New and Open reset UndoStatus themselves.
		/// </summary>
		private bool SaveDocument(SaveType type)
		{
			if(type == SaveType.SaveAs)
			{
				saveFileDialog1.FileName = FileSaveName;
				saveFileDialog1.Filter = FileFilterProject;
				if(saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					filePath = saveFileDialog1.FileName;
				}
				else
				{
					return false;
				}
			}
			else
			{
				// A missing file turns Save into SaveAs. That call never recurses again, because
				// SaveAs takes the dialog path.
				if(File.Exists(filePath) == false)
				{
					return SaveDocument(SaveType.SaveAs);
				}
			}
			try
			{
				using(Stream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
				{
					SerializationEventArgs sea = new SerializationEventArgs(new BinaryFormatter(), stream, filePath);
					sea.Formatter.Serialize(sea.SerializationStream, canvas.GraphList);
					canvas.ReceivedStatus = false;
					return true;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show(this, exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
		#endregion

		#region Localization
		/// <summary>
		/// Falls back to "en" for a null language. Texts and layout are updated only when
		/// setLocalCulture finds usable resources.
		/// </summary>
		private void Localize()
		{
			if(language == null)
			{
				language = DEFAULT_LANGUAGE;
			}

			if(setLocalCulture(language))
			{
				LocalizeUITexts();
				RefreshMenus(contextMenuFile);
				RefreshMenus(contextMenuInsert);

				SetControlPositions();

				this.Update();
			}
		}

		/// <summary>
		/// Hides and re-shows each top-level item of the given menu. Submenu items are not touched.
		/// </summary>
		private void RefreshMenus(ContextMenu menu)
		{
			foreach(MenuItem m in menu.MenuItems)
			{
				m.Visible = false;
				m.Visible = true;
			}
		}

		/// <summary>
		/// Sets the calling thread's UI culture, then loads file-based resources named by
		/// resourceName from the executable's directory. Success means the key ToolTipSelection
		/// resolves. An unknown culture name or missing files return false.
		/// </summary>
		public bool setLocalCulture(string cult)
		{
			bool retVal = false;

			//set the current UI culture
			try
			{
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cult);
			
				string parentDir = System.IO.Directory.GetParent(System.Windows.Forms.Application.ExecutablePath).FullName;

				resourceManager = ResourceManager.CreateFileBasedResourceManager(resourceName, parentDir, null);

				retVal = resourceManager.GetString("ToolTipSelection") != null;
			}
			catch
			{
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Menu captions and tooltips take the resource value as it is, null included. The file
		/// filters, default names and dialog texts fall back to built-in literals when the lookup
		/// returns null.
		/// </summary>
		public void LocalizeUITexts()
		{
			// Main menu
			lFile.Text = getLocalizedText("MenuFile");
			mnuItemFileNew.Text = getLocalizedText("MenuFileNew");
			mnuItemFileOpen.Text = getLocalizedText("MenuFileOpen");
			mnuItemFileSave.Text = getLocalizedText("MenuFileSave");
			mnuItemFileSaveAs.Text = getLocalizedText("MenuFileSaveAs");
			mnuItemFileSaveAsProject.Text = getLocalizedText("MenuFileSaveAsProject");
			mnuItemFileSaveAsPicture.Text = getLocalizedText("MenuFileSaveAsPicture");
			mnuItemFileExit.Text = getLocalizedText("MenuFileExit");

			lEdit.Text = getLocalizedText("MenuEdit");
			mnuItemUndo.Text = getLocalizedText("MenuEditUndo");
			mnuItemEditCut.Text = getLocalizedText("MenuEditCut");
			mnuItemEditCopy.Text = getLocalizedText("MenuEditCopy");
			mnuItemEditPaste.Text = getLocalizedText("MenuEditPaste");
			mnuItemEditDelete.Text = getLocalizedText("MenuEditDelete");
			mnuItemEditBringToFront.Text = getLocalizedText("MenuEditBringToFront");
			mnuItemEditSendToBack.Text = getLocalizedText("MenuEditSendToBack");
			mnuItemEditSelectAll.Text = getLocalizedText("MenuEditSelectAll");

			lInsert.Text = getLocalizedText("MenuInsert");
			mnuItemInsertPicture.Text = getLocalizedText("MenuInsertPicture");
			mnuItemInsertPictureFromFile.Text = getLocalizedText("MenuInsertPictureFromFile");
			mnuItemInsertPictureFromClipboard.Text = getLocalizedText("MenuInsertPictureFromClipboard");

			lOptions.Text = getLocalizedText("MenuOptions");
			mnuItemBackground.Text = getLocalizedText("MenuOptionsBackground");

			mnuItemBackgroundFromFile.Text = getLocalizedText("MenuOptionsBackgroundFromFile");
			mnuItemBackgroundFromClipboard.Text = getLocalizedText("MenuOptionsBackgroundFromClipboard");
			mnuItemBackgroundClear.Text = getLocalizedText("MenuOptionsBackgroundClear");
			mnuItemBackgroundAutomatically.Text = getLocalizedText("MenuOptionsBackgroundAutomatically");
			
			mnuItemColor.Text = getLocalizedText("MenuOptionsColor");

			mnuItemWidth.Text = getLocalizedText("MenuOptionsWidth");

			mnuItemText.Text = getLocalizedText("MenuOptionsText");
			
			mnuItemTextFont.Text = getLocalizedText("MenuOptionsTextFont");
			mnuItemFontFamilyArial.Text = getLocalizedText("MenuOptionsTextFontArial");
			mnuItemFontFamilyCourierNew.Text = getLocalizedText("MenuOptionsTextFontCourierNew");
			mnuItemFontFamilyMSSansSerif.Text = getLocalizedText("MenuOptionsTextFontMSSansSerif");
			mnuItemFontFamilyTahoma.Text = getLocalizedText("MenuOptionsTextFontTahoma");
			mnuItemFontFamilyTimesNewRoman.Text = getLocalizedText("MenuOptionsTextFontTimesNewRoman");
			mnuItemFontFamilyVerdana.Text = getLocalizedText("MenuOptionsTextFontVerdana");

			mnuItemTextSize.Text = getLocalizedText("MenuOptionsTextSize");
			mnuItemFontSize8.Text = getLocalizedText("MenuOptionsTextSize8");
			mnuItemFontSize10.Text = getLocalizedText("MenuOptionsTextSize10");
			mnuItemFontSize12.Text = getLocalizedText("MenuOptionsTextSize12");
			mnuItemFontSize14.Text = getLocalizedText("MenuOptionsTextSize14");
			mnuItemFontSize16.Text = getLocalizedText("MenuOptionsTextSize16");

			mnuItemTextStyle.Text = getLocalizedText("MenuOptionsTextStyle");			
			mnuItemFontStyleBold.Text = getLocalizedText("MenuOptionsTextStyleBold");
			mnuItemFontStyleItalic.Text = getLocalizedText("MenuOptionsTextStyleItalic");
			mnuItemFontStyleRegular.Text = getLocalizedText("MenuOptionsTextStyleRegular");
			mnuItemFontStyleStrikeout.Text = getLocalizedText("MenuOptionsTextStyleStrikeout");
			mnuItemFontStyleUnderline.Text = getLocalizedText("MenuOptionsTextStyleUnderline");
			mnuItemPaste.Text = getLocalizedText("MenuEditPaste");

			mnuItemPointerChange.Text = getLocalizedText("MenuPointerChange");

			tbSelect.ToolTipText = getLocalizedText("ToolTipSelection");
			tbLine.ToolTipText = getLocalizedText("ToolTipLine");
			tbArrow.ToolTipText = getLocalizedText("ToolTipArrow");
			tbRectangle.ToolTipText = getLocalizedText("ToolTipRectangle");
			tbEllipse.ToolTipText = getLocalizedText("ToolTipEllipse");
			tbFreeHand.ToolTipText = getLocalizedText("ToolTipFreeHand");
			tbText.ToolTipText = getLocalizedText("ToolTipText");
			tbPointer.ToolTipText = getLocalizedText("ToolTipPointer");
			tbColor.ToolTipText = getLocalizedText("ToolTipDrawColor");
			tbWidth.ToolTipText = getLocalizedText("ToolTipDrawWidth");

			// The maximize tooltip is not set here, because it depends on the window state and is
			// set on hover and click.
			controlBoxToolTips.SetToolTip(pictureBoxClose, getLocalizedText("ToolTipClose"));
			controlBoxToolTips.SetToolTip(pictureBoxMinimize, getLocalizedText("ToolTipMinimize"));

			FileFilterPicture = getLocalizedText("FileFilterPicture");
			if(FileFilterPicture == null)
			{
				FileFilterPicture	= "Bitmap (*.bmp)|*.bmp|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|TIFF (*.tiff)|*.tiff|PNG (*.PNG)|*.PNG";
			}
			FileFilterProject = getLocalizedText("FileFilterProject");
			if(FileFilterProject == null)
			{
				FileFilterProject	= "PRIDELIO Whiteboard Project (*.swb)|*.swb";
			}
			FileDefaultName = getLocalizedText("FileDefaultName");
			if(FileDefaultName == null)
			{
				FileDefaultName		= "untitled";
			}
			FileSaveName = getLocalizedText("FileSaveName");
			if(FileSaveName == null)
			{
				FileSaveName			= "filename";
			}
			FileModifiedMessage1 = getLocalizedText("FileModifiedMessage1");
			if(FileModifiedMessage1 == null)
			{
				FileModifiedMessage1 = "Save changes to ";
			}
			FileModifiedMessage2 = getLocalizedText("FileModifiedMessage2");
			if(FileModifiedMessage2 == null)
			{
				FileModifiedMessage2 = "?";
			}
			WaitDialogMessage = getLocalizedText("WaitDialogMessage");
			if(WaitDialogMessage == null)
			{
				WaitDialogMessage	= "Loading...";
			}
			WaitDialogButton = getLocalizedText("WaitDialogButton");
			if(WaitDialogButton == null)
			{
				WaitDialogButton		= "Cancel";
			}

		}
		#endregion

		#region Localization of strings
		/// <summary>
		/// Returns null when the key is missing, when resourceManager has not been created, or when
		/// the lookup throws.
		/// </summary>
		private string getLocalizedText(string refname)
		{
			string retVal = null;
			try
			{
				retVal = resourceManager.GetString(refname);
			}
			catch
			{
				retVal = null;
			}

			return(retVal);
		}
		#endregion

	}
}
