/*
 * Joins two whiteboards, relays each one's sends to the other and checks that edits made on the
 * first appear on the peer's canvas. The peer's own send events only count into sentByPeer, so a
 * count of zero shows the peer sends nothing back. The fixture's whiteboard is closed and replaced
 * first, and TearDown closes the peer while the fixture's teardown closes form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DrawControl;
using NUnit.Framework;

namespace Whiteboard.Tests
{
	/// <summary>Two whiteboards joined as the host stand-in joins them.</summary>
	[TestFixture]
	public class SessionTests : WhiteboardFixture
	{
		private FrmMain peer;
		private Canvas peerCanvas;
		/// <summary>
		/// Counts both object and data sends raised by the peer.
		/// </summary>
		private int sentByPeer;

		[SetUp]
		public void JoinPeer()
		{
			form.Close();
			form = WhiteboardHost.Join("Alice");
			peer = WhiteboardHost.Join("Bob");
			WhiteboardHost.Relay(form, peer);
			WhiteboardHost.Relay(peer, form);
			peer.ClientSendObjectEvent += delegate { sentByPeer++; };
			peer.ClientSendDataEvent += delegate { sentByPeer++; };
			form.Show();
			peer.Show();
			canvas = (Canvas)Get(form, "canvas");
			peerCanvas = (Canvas)Get(peer, "canvas");
		}

		[TearDown]
		public void ClosePeer()
		{
			peer.Close();
		}

		[Test]
		public void EveryChangeShowsOnThePeerWhichSendsNothingBack()
		{
			Tool("tbRectangle");
			Drag(20, 20, 60, 50);
			TextPointerAndPicture(100, 20);
			Assert.AreEqual(4, peerCanvas.GraphList.Count);
			Assert.IsInstanceOf(typeof(TextGraph), peerCanvas.GraphList[1]);
			Assert.AreEqual(canvas.GraphList[3].Id, peerCanvas.GraphList[3].Id);
			Assert.IsTrue(peerCanvas.ReceivedStatus);

			Tool("tbSelect");
			Drag(40, 35, 50, 45);
			// The drag from (40,35) to (50,45) moves the first rectangle by (10,10), from (20,20)
			// to (30,30).
			Assert.AreEqual(new Rectangle(30, 30, 40, 30), peerCanvas.GraphList[0].Bounds);
			canvas.SetPenColor(Color.Red, false);
			Assert.AreEqual(Color.Red, peerCanvas.GraphList[0].Color);
			Click("mnuItemEditDelete_Click", null);
			Assert.AreEqual(3, peerCanvas.GraphList.Count);
			Click("mnuItemUndo_Click", null);
			Assert.AreEqual(4, peerCanvas.GraphList.Count);

			canvas.SetBackgroundImage(new Bitmap(5, 5), true, true);
			Assert.IsNotNull(Get(peerCanvas, "backgroundImage"));
			Answer(delegate { Click("mnuItemFileNew_Click", null); }, DialogResult.No);
			Assert.AreEqual(0, peerCanvas.GraphList.Count);
			Assert.AreEqual(0, sentByPeer);
		}

		[Test]
		public void APeerModifiedDrawingMakesNewAskToSave()
		{
			Tool("tbLine");
			Drag(20, 20, 60, 50);
			// The line received from the form counts as a change on the peer, so its New asks to
			// save; Cancel keeps the line.
			Answer(delegate { Call(peer, "mnuItemFileNew_Click", null, EventArgs.Empty); }, DialogResult.Cancel);
			Assert.AreEqual(1, peerCanvas.GraphList.Count);
		}

		[Test]
		public void NothingIsSentOnceDisconnected()
		{
			// After this, drawing, deleting, SendAll and drawing again must all leave the peer
			// empty and with ReceivedStatus false.
			form.Client_Disconnected();
			Tool("tbLine");
			Drag(20, 20, 60, 50);
			canvas.SelectAll();
			Click("mnuItemEditDelete_Click", null);
			canvas.SendAll();
			Tool("tbLine");
			Drag(20, 20, 60, 50);
			Assert.AreEqual(0, peerCanvas.GraphList.Count);
			Assert.IsFalse(peerCanvas.ReceivedStatus);
		}
	}
}
