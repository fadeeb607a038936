/*
 * Stand-in for the conferencing client that embeds the whiteboard (a host program that cannot be had here).
 * It opens two whiteboards in one process as two participants of a session, answers their requests, and
 * relays what each one sends to the other's DataReceived through a BinaryFormatter round trip, as over a wire.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DrawControl;

namespace Whiteboard
{
	public class WhiteboardHost
	{
		private static int openWindows;

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			FrmMain alice = Join("Alice");
			FrmMain bob = Join("Bob");
			Relay(alice, bob);
			Relay(bob, alice);
			alice.Show();
			bob.Show();
			bob.Location = new Point(alice.Right + 10, alice.Top);
			Application.Run();
		}

		/// <summary>A whiteboard of one participant, its requests answered.</summary>
		public static FrmMain Join(string name)
		{
			FrmMain form = new FrmMain();
			form.Text = name + " - Whiteboard";
			form.ClientSendCurrentCulture += delegate { form.Language = CultureInfo.CurrentUICulture.Name; };
			form.ClientSendAutoPaste += delegate { form.AutoPaste = false; };
			form.ClientSendFitToScreen += delegate { form.FitBackgroundImageToScreen = false; };
			form.ClientSendMsgEvent += delegate(string message) { Console.WriteLine(name + ": " + message); };
			form.ClientSendCloseEvent += delegate
			{
				form.CloseGUI();
				form.Close();
			};
			form.FormClosed += delegate
			{
				if(--openWindows == 0)
				{
					Application.ExitThread();
				}
			};
			openWindows++;
			return form;
		}

		/// <summary>Hands what one whiteboard sends to the other one.</summary>
		public static void Relay(FrmMain from, FrmMain to)
		{
			from.ClientSendObjectEvent += delegate(GraphBase graph) { Deliver(graph, to); };
			from.ClientSendDataEvent += delegate(ArrayList message) { Deliver(message, to); };
		}

		private static void Deliver(object data, FrmMain to)
		{
			if(to.IsDisposed)
			{
				return;
			}
			BinaryFormatter formatter = new BinaryFormatter();
			using(MemoryStream wire = new MemoryStream())
			{
				formatter.Serialize(wire, data);
				wire.Position = 0;
				to.DataReceived(formatter.Deserialize(wire));
			}
		}
	}
}
