/*
 * The serializable graph model: a base with an Id, colour and pen width, two-point shapes,
 * freehand strokes, text, bitmaps and a list that keeps them in drawing order. Each kind supplies
 * Bounds, Draw and Move. Hit testing defaults to the padded OuterBounds and is narrowed for lines,
 * strokes and ellipses, with lines and strokes using the shared NearSegment distance test.
 * GraphListBinder limits what a deserializer may create to graph classes of this assembly and a
 * fixed set of value types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace DrawControl
{
	#region GraphBase
	/// <summary>
	/// One graphic object of the canvas. Each graph draws itself, tells whether a point hits it and
	/// can be moved; Id stays the same on every whiteboard of a session.
	/// </summary>
	[Serializable]
	public abstract class GraphBase
	{
		/// <summary>
		/// New on construction; serialization carries it, so a peer's copy keeps the same Id; paste
		/// replaces it.
		/// </summary>
		public Guid Id = Guid.NewGuid();
		public Color Color = Color.Black;
		public int Width = 1;

		/// <summary>The bounding rectangle of the graph's points.</summary>
		public abstract Rectangle Bounds { get; }
		public abstract void Draw(Graphics graphics);
		public abstract void Move(int dx, int dy);

		/// <summary>The bounds with room for the pen and 3 pixels around: the selection mark and the hit area of a plain graph.</summary>
		public Rectangle OuterBounds
		{
			get
			{
				Rectangle bounds = Bounds;
				// Integer division: Width 5 gives 2 + 3 = 5 pixels each side, so bounds
				// (10,10,100,0) become (5,5,110,10).
				bounds.Inflate(Width / 2 + 3, Width / 2 + 3);
				return bounds;
			}
		}

		public virtual bool HitTest(Point point)
		{
			return OuterBounds.Contains(point);
		}

		/// <summary>
		/// Projects the point onto the segment, with t clamped to [0,1] so points beyond the ends
		/// measure to the nearest end. A zero-length segment keeps t at 0. Example: segment
		/// (10,10)-(110,10), width 1, point (60,12) gives t = 0.5, nearest (60,10), distance 2 ≤
		/// 3.5, a hit; (60,20) is 10 away and misses.
		/// </summary>
		protected bool NearSegment(Point point, Point a, Point b)
		{
			double dx = b.X - a.X;
			double dy = b.Y - a.Y;
			double t = 0;
			if(dx != 0 || dy != 0)
			{
				t = Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / (dx * dx + dy * dy)));
			}
			double ex = a.X + t * dx - point.X;
			double ey = a.Y + t * dy - point.Y;
			return Math.Sqrt(ex * ex + ey * ey) <= Width / 2.0 + 3;
		}
	}
	#endregion

	#region GraphList
	/// <summary>The graphs of a canvas in drawing order, the last on top.</summary>
	[Serializable]
	public class GraphList : List<GraphBase>
	{
	}

	/// <summary>Lets a project file make only graphs and the values they are made of, whoever wrote the file.</summary>
	public class GraphListBinder : SerializationBinder
	{
		/// <summary>
		/// The non-graph types whose data a graph list holds.
		/// </summary>
		private static readonly Type[] parts = {typeof(GraphList), typeof(Guid), typeof(Color), typeof(Point), typeof(List<Point>), typeof(FontStyle), typeof(Bitmap)};

		public override Type BindToType(string assemblyName, string typeName)
		{
			// A name found in this assembly is accepted only when it derives from GraphBase;
			// otherwise it must equal the full name of one of parts. The assembly name is not
			// consulted, and anything else stops deserialization with a SerializationException.
			Type type = typeof(GraphBase).Assembly.GetType(typeName, false);
			if(type == null || typeof(GraphBase).IsAssignableFrom(type) == false)
			{
				type = Array.Find(parts, delegate(Type part) { return part.FullName == typeName; });
			}
			if(type == null)
			{
				throw new SerializationException(typeName + " is no part of a whiteboard project.");
			}
			return type;
		}
	}
	#endregion

	#region Shapes
	/// <summary>A shape spanned by a start and an end point.</summary>
	[Serializable]
	public abstract class ShapeGraph : GraphBase
	{
		public Point Start;
		public Point End;

		public override Rectangle Bounds
		{
			get
			{
				// The same rectangle whichever way the shape was dragged: Start (50,60), End
				// (10,10) gives (10,10,40,50).
				return Rectangle.FromLTRB(Math.Min(Start.X, End.X), Math.Min(Start.Y, End.Y), Math.Max(Start.X, End.X), Math.Max(Start.Y, End.Y));
			}
		}

		public override void Move(int dx, int dy)
		{
			// Start and End are fields, so Offset changes the stored points in place.
			Start.Offset(dx, dy);
			End.Offset(dx, dy);
		}
	}

	[Serializable]
	public class LineGraph : ShapeGraph
	{
		public override void Draw(Graphics graphics)
		{
			using(Pen pen = new Pen(Color, Width))
			{
				graphics.DrawLine(pen, Start, End);
			}
		}

		public override bool HitTest(Point point)
		{
			return NearSegment(point, Start, End);
		}
	}

	[Serializable]
	public class ArrowGraph : LineGraph
	{
		public override void Draw(Graphics graphics)
		{
			base.Draw(graphics);
			// The head is a filled triangle at End with wings 0.45 radians either side of the
			// line, pointing back, each 8 + 2·Width long. Width 1 and a line from (10,20) to
			// (50,20) give wings at about (41,15.6) and (41,24.4).
			double angle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);
			double length = 8 + 2 * Width;
			PointF[] head = new PointF[3];
			head[0] = End;
			for(int i = 1; i < 3; i++)
			{
				double wing = angle + Math.PI + (i == 1 ? 0.45 : -0.45);
				head[i] = new PointF((float)(End.X + length * Math.Cos(wing)), (float)(End.Y + length * Math.Sin(wing)));
			}
			using(Brush brush = new SolidBrush(Color))
			{
				graphics.FillPolygon(brush, head);
			}
		}
	}

	[Serializable]
	public class RectangleGraph : ShapeGraph
	{
		public override void Draw(Graphics graphics)
		{
			using(Pen pen = new Pen(Color, Width))
			{
				graphics.DrawRectangle(pen, Bounds);
			}
		}
	}

	[Serializable]
	public class EllipseGraph : ShapeGraph
	{
		public override void Draw(Graphics graphics)
		{
			using(Pen pen = new Pen(Color, Width))
			{
				graphics.DrawEllipse(pen, Bounds);
			}
		}

		public override bool HitTest(Point point)
		{
			Rectangle bounds = Bounds;
			// Inside the ellipse, its radii grown by half the pen and 3 pixels, is a hit, not only
			// near the outline. Example: bounds (10,50,100,100) give rx = ry = 53.5 about
			// (60,100); the point (14,54) yields 0.74 + 0.74 > 1, a miss.
			double rx = bounds.Width / 2.0 + Width / 2.0 + 3;
			double ry = bounds.Height / 2.0 + Width / 2.0 + 3;
			double x = (point.X - (bounds.X + bounds.Width / 2.0)) / rx;
			double y = (point.Y - (bounds.Y + bounds.Height / 2.0)) / ry;
			return x * x + y * y <= 1;
		}
	}

	[Serializable]
	public class FreehandGraph : GraphBase
	{
		public List<Point> Points = new List<Point>();

		public override Rectangle Bounds
		{
			get
			{
				// Needs at least one point; the union starts from the first, so a one-point stroke
				// has zero size.
				Rectangle bounds = new Rectangle(Points[0], Size.Empty);
				foreach(Point point in Points)
				{
					bounds = Rectangle.Union(bounds, new Rectangle(point, Size.Empty));
				}
				return bounds;
			}
		}

		public override void Draw(Graphics graphics)
		{
			// DrawLines needs two points, so a one-point stroke draws nothing.
			if(Points.Count > 1)
			{
				using(Pen pen = new Pen(Color, Width))
				{
					pen.LineJoin = LineJoin.Round;
					graphics.DrawLines(pen, Points.ToArray());
				}
			}
		}

		public override bool HitTest(Point point)
		{
			// Hit when near any segment between neighbouring points; a stroke with fewer than two
			// points is never hit.
			for(int i = 1; i < Points.Count; i++)
			{
				if(NearSegment(point, Points[i - 1], Points[i]))
				{
					return true;
				}
			}
			return false;
		}

		public override void Move(int dx, int dy)
		{
			for(int i = 0; i < Points.Count; i++)
			{
				// The list indexer returns a copy of the Point, so the moved point must be stored
				// back rather than offset.
				Points[i] = new Point(Points[i].X + dx, Points[i].Y + dy);
			}
		}
	}
	#endregion

	#region Text
	[Serializable]
	public class TextGraph : GraphBase
	{
		public Point Location;
		public string Text;
		public string FontFamily;
		public float FontSize;
		public FontStyle FontStyle;

		public override Rectangle Bounds
		{
			get
			{
				using(Bitmap bitmap = new Bitmap(1, 1))
				using(Graphics graphics = Graphics.FromImage(bitmap))
				using(Font font = CreateFont())
				{
					// Measured with a throwaway 1×1 bitmap's Graphics so Bounds works without a
					// control; the font is made anew for each call.
					return new Rectangle(Location, Size.Ceiling(graphics.MeasureString(Text, font)));
				}
			}
		}

		public override void Draw(Graphics graphics)
		{
			using(Font font = CreateFont())
			using(Brush brush = new SolidBrush(Color))
			{
				graphics.DrawString(Text, font, brush, Location);
			}
		}

		public override void Move(int dx, int dy)
		{
			Location.Offset(dx, dy);
		}

		private Font CreateFont()
		{
			return new Font(FontFamily, FontSize, FontStyle);
		}
	}
	#endregion

	#region Pictures
	/// <summary>A bitmap drawn at its own size.</summary>
	[Serializable]
	public class PictureGraph : GraphBase
	{
		public Point Location;
		public Bitmap Image;

		public override Rectangle Bounds
		{
			// The bitmap's own size at Location; Draw uses the same rectangle, so nothing is
			// scaled.
			get { return new Rectangle(Location, Image.Size); }
		}

		public override void Draw(Graphics graphics)
		{
			graphics.DrawImage(Image, Bounds);
		}

		public override void Move(int dx, int dy)
		{
			Location.Offset(dx, dy);
		}
	}

	/// <summary>One of the pointer images, put where the user clicked.</summary>
	[Serializable]
	public class PointerGraph : PictureGraph
	{
	}
	#endregion
}
