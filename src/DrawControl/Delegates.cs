/*
 * Declares the event signatures the canvas raises and an EventArgs that carries the formatter and
 * stream a project file is read or written with.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

namespace DrawControl
{
	#region Canvas events
	public delegate void GraphAddedHandler(GraphBase graph);
	public delegate void GraphChangedHandler(ArrayList message);
	public delegate void PasteEnabledHandler(bool pasteEnabled);
	public delegate void UndoEnabledHandler(bool undoEnabled);
	/// <summary>
	/// whichMenu is 0 for empty canvas, 1 picture, 2 pointer, 3 text and 4 other graphs; point is
	/// the click in canvas client coordinates.
	/// </summary>
	public delegate void ContextMenuColorAndWidthHandler(int whichMenu, Point point);
	#endregion

	#region SerializationEventArgs
	/// <summary>What a project file (fileName) is read or written with.</summary>
	public class SerializationEventArgs : EventArgs
	{
		private IFormatter formatter;
		private Stream serializationStream;

		public SerializationEventArgs(IFormatter formatter, Stream serializationStream, string fileName)
		{
			this.formatter = formatter;
			this.serializationStream = serializationStream;
		}

		public IFormatter Formatter
		{
			get { return formatter; }
		}

		public Stream SerializationStream
		{
			get { return serializationStream; }
		}
	}
	#endregion
}
