using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace ZenraTra.General
{
	/// <summary>
	/// A value type, so assigning or passing a Line copies both points; the Start and End setters
	/// only change that copy.
	/// </summary>
	public struct Line
	{
		// coordinates assume that the origin is in the upper left
		Point ptStart;
		Point ptEnd;
		public Line(Point ptStart, Point ptEnd)
		{
			this.ptStart = ptStart;
			this.ptEnd = ptEnd;
		}
		public Line(int ixStart, int iyStart, int ixEnd, int iyEnd)
		{
			ptStart = new Point(ixStart, iyStart);
			ptEnd = new Point(ixEnd, iyEnd);
		}
		public Line Reverse()
		{
			Line lnRet = new Line(this.ptEnd, this.ptStart);
			return lnRet;
		}
		public Line(Line ln)
		{
			ptStart = ln.ptStart;
			ptEnd = ln.ptEnd;
		}
		public Point Start
		{
			get { return ptStart; }
			set { ptStart = value; }
		}
		public Point End
		{
			get { return ptEnd; }
			set { ptEnd = value; }
		}
		public double Length
		{
			get { return TrigUtilities.LineLength(ptStart, ptEnd); }
		}
		public int XLength
		{
			get { return ptEnd.X - ptStart.X; }
		}
		public int YLength
		{
			get { return ptEnd.Y - ptStart.Y; }
		}
		public System.Drawing.Point Center
		{
			// Halves are taken of the signed lengths and truncate toward zero, e.g. (0,0)-->(5,-3)
			// gives (2,-1).
			get { return new Point((XLength / 2) + ptStart.X, (YLength / 2) + ptStart.Y); }
		}
		public double Slope(bool bCartesian)
		{
			// bCartesian true treats Y as growing upward; false flips Y first so that angles
			// follow screen coordinates.
			return bCartesian ? TrigUtilities.SlopeInRadiansCartesian(this.ptStart, this.ptEnd) : TrigUtilities.SlopeInRadiansGDI(this.ptStart, this.ptEnd);
		}
		// returns a new Line where all parent points converted into self points (i.e. those contained in control)
		public Line FromContainer(Control ctl)
		{
			return new
			 Line(
				TrigUtilities.ParentPointToSelf(ctl, ptStart),
				TrigUtilities.ParentPointToSelf(ctl, ptEnd)
			);
		}
		// returns a new Line where all self points converted into points contained in the container
		public Line ToContainer(Control ctl)
		{
			return new Line(TrigUtilities.SelfPointToParent(ctl, ptStart),
			TrigUtilities.SelfPointToParent(ctl, ptEnd));
		}
		public override string ToString()
		{
			string sRet = String.Format("{0}-->{1}", ptStart, ptEnd);
			return sRet;
		}
		// returns a bounding rectangle around the line
		public Rectangle Bounds()
		{
			// Takes the lower X and Y as the corner so a reversed line yields the same rectangle;
			// a horizontal or vertical line gives zero height or width.
			Rectangle rR = new Rectangle(
				new Point(Math.Min(this.Start.X, this.End.X), Math.Min(this.Start.Y, this.End.Y)),
				new Size(
						Math.Abs(this.XLength),
						Math.Abs(this.YLength)
					)
			);
			return rR;
		}
	}

	public static class TrigUtilities
	{
		// convert between degrees and radians
		public static double RadiansFromDegrees(double ddeg)
		{
			double dRet = ddeg * Math.PI / 180.0;
			return dRet;
		}
		public static double DegreesFromRadians(double drad)
		{
			double dRet = drad * 180.0 / Math.PI;
			return dRet;
		}
		public static double ReduceDegrees(double cDegrees)
		{
			// we want  -360 < cDegrees < 360
			while (cDegrees >= 360.0)
				cDegrees -= 360.0;
			// Keeps the sign, so -450 becomes -90 rather than 270; the result always lies strictly
			// between -360 and 360.
			while (cDegrees <= -360.0)
				cDegrees += 360.0;
			return cDegrees;
		}

		/// <summary>
		/// given two points in the Cartesian plane, computing the slope of the line, reltaive to a horizontal line, increasing
		/// in the counter-clockwise direction
		/// </summary>
		/// <param name="pta">first point</param>
		/// <param name="ptb">second point</param>
		/// <returns>angle in radians</returns>
		public static double SlopeInRadiansCartesian(Point pta, Point ptb)
		{
			// the y value of the second point minus the y value of the first point
			double dOpp = ptb.Y - pta.Y;
			// the x value of the second point minus the x value of the first point
			double dAdj = ptb.X - pta.X;
			double dOppA = Math.Abs(dOpp);
			double dAdjA = Math.Abs(dAdj);
			// the tangent is the ratio of the side opposite the angle to the
			// side adjacent to the angle.
			// the tangent is only dependent on the angle; it does not depend on the size of the triangle formed
			//  (this is because all triangles made with opposite side reference the angle, the adjacent reference the angle
			//   and the hypoteneus reference the ninty degree angle, are all similar triangles).
			// atan is the angle whose tangent is value, 
			//    measured in radians, in the range [-pi/2, pi/2].
			double dOppOverAdj = Math.Atan(dOppA / dAdjA);
			// Only 0/0, that is equal points, gives NaN; it is treated as straight up. A vertical
			// line gives x/0 = infinity, and Atan of that is already pi/2.
			if (Double.IsNaN(dOppOverAdj))
				dOppOverAdj = Math.PI / 2;

			// we must make adjustments for points that are not in the first quadrant
			// e.g. if the point B is in the 2nd quadrant, the slope is > 90degrees
			// opposite side is > 0; adjacent side is < 0
			if (dOpp >= 0 && dAdj < 0)
				dOppOverAdj = Math.PI - dOppOverAdj;
			// opposite side is < 0; adjacent side is <0
			else if (dOpp < 0 && dAdj < 0)
				dOppOverAdj = Math.PI + dOppOverAdj;
			// opposite side is < 0
			else if (dOpp < 0)
				dOppOverAdj = 2 * Math.PI - dOppOverAdj;

			Debug.Assert(!Double.IsNaN(dOppOverAdj));
			if (Double.IsNaN(dOppOverAdj))
				throw new ApplicationException("TrigHelpers: invalid slope computed");
			return dOppOverAdj;
		}
		/// <summary>
		/// compute the slope, with the Y coordinates inverted to match the GDI coordinate system
		/// positive slope degrees are clockwise
		/// </summary>
		/// <param name="pta"></param>
		/// <param name="ptb"></param>
		/// <returns></returns>
		public static double SlopeInRadiansGDI(Point pta, Point ptb)
		{
			// Negating Y on both points flips the direction of rotation, so a point below and
			// right of pta gives pi/4 rather than 7*pi/4.
			return SlopeInRadiansCartesian(ConvertPoint(pta), ConvertPoint(ptb));
		}
		// return whether pt is in the rectangle r
		public static bool PointInRect(Point pt, Rectangle r)
		{
			// Both the right and bottom edges count as inside, unlike Rectangle.Contains, which
			// excludes them.
			return (pt.X >= r.X && pt.X <= r.X + r.Width &&
					pt.Y >= r.Y && pt.Y <= r.Y + r.Height);
		}
		// return the rectangle the control occupies in its parent's coordinate system
		public static Rectangle ContainerRectangle(Control ctl)
		{
			Rectangle rRet = new Rectangle(ctl.Location, ctl.Size);
			return rRet;
		}
		// return the bounding rectangle around two rectangles
		public static Rectangle Union(Rectangle ra, Rectangle rb)
		{
			Point pt = new Point(Math.Min(ra.Location.X, rb.Location.X), Math.Min(ra.Location.Y, rb.Location.Y));
			// Each extent runs from the shared corner to that rectangle's far edge, e.g.
			// (0,0,10,10) and (5,5,10,10) give (0,0,15,15).
			int cxa = ra.Width + ra.Location.X - pt.X;
			int cxb = rb.Width + rb.Location.X - pt.X;
			int cya = ra.Height + ra.Location.Y - pt.Y;
			int cyb = rb.Height + rb.Location.Y - pt.Y;
			Size sz = new Size(Math.Max(cxa, cxb), Math.Max(cya, cyb));
			Rectangle rRet = new Rectangle(pt, sz);
			return rRet;
		}
		// return whether the specified control is entirely visible
		public static bool IsEntirelyVisible(Control ctl)
		{
			bool bRet = false;
			Rectangle rCtl = ContainerRectangle(ctl);
			// Needs a parent; the control is fully visible only if adding it does not enlarge the
			// parent's client rectangle.
			Rectangle rParent = new Rectangle(new Point(0, 0), ctl.Parent.Size);
			Rectangle rBounding = Union(rParent, rCtl);
			bRet = (rBounding.Location == rParent.Location && rBounding.Size == rParent.Size);
			return bRet;
		}
		// return a point using self's parent's coordinate system 
		// given a point using the self coordinate system
		public static Point SelfPointToParent(Control ctl, Point pt)
		{
			pt.Y += ctl.Top;
			pt.X += ctl.Left;
			return pt;
		}
		// convert a point found in the self's parent coordinate system to self's 0,0 coordinate system
		public static Point ParentPointToSelf(Control ctl, Point pt)
		{
			pt.Y -= ctl.Top;
			pt.X -= ctl.Left;
			return pt;
		}
		// return the distance between the two points provide
		public static double LineLength(Point ptStart, Point ptEnd)
		{
			// remove the sign (which tells me about the quadrant), since we already have that info
			// from the x and y axes
			double w = Math.Abs((double)ptStart.X - (double)ptEnd.X);
			double h = Math.Abs((double)ptStart.Y - (double)ptEnd.Y);
			return Math.Sqrt(w * w + h * h);
		}
		// return a point given a point / float
		public static Point Convert(PointF ptf)
		{
			Point pt = new Point((int)ptf.X, (int)ptf.Y);
			return pt;
		}
		// convert a point in the Cartesian coordinate system (using the GDI values) to the GDI
		// coordinate system for the provided control
		public static Point CartesianFromSelfGDI(Control ctl, Point pt)
		{
			// Matches SelfGDIFromCartesian exactly; the mirror about the height is its own inverse,
			// so applying it twice returns the point.
			return new Point(pt.X, ctl.Height - pt.Y);
		}
		// convert a point in the GDI coordinate system to the Cartesian coordinate system
		// gdi --> origin is in upper left corner
		// Cartesian --> origin is in lower left corner
		public static Point SelfGDIFromCartesian(Control ctl, Point pt)
		{
			return new Point(pt.X, ctl.Height - pt.Y);
		}
		// convert a GDI point given a control, to a point where the origin of the coordinate
		// system is the center of the control, with the y-values reversed
		public static Point CenteredCartesianFromSelfGDI(Control ctl, Point pt)
		{
			return new Point(pt.X - ctl.Width / 2, ctl.Height / 2 - pt.Y);
		}
		// convert a Centered Cartesian point to a GDI point, with respect to a give control
		public static Point SelfGDIFromCenteredCartesian(Control ctl, Point pt)
		{
			return new Point(ctl.Width / 2 + pt.X, ctl.Height / 2 - pt.Y);
		}
		// return the Centroid of a control (the 0,0-based center)
		//  with parent units
		public static Point ContainerCentriod(Control ctl)
		{
			return new Point(ctl.Width / 2 + ctl.Left, ctl.Height / 2 + ctl.Top);
		}
		// rerturn the centroid of the control, with respect to itself
		public static Point SelfCentriod(Control ctl)
		{
			return new Point(ctl.Width / 2, ctl.Height / 2);
		}
		// convert a point into another using the inverted y unit
		public static Point ConvertPoint(Point pt)
		{
			return new Point(pt.X, -pt.Y);
		}
		// return a new rectangle that is smaller than the first by an integer factor
		public static Rectangle DeflateRect(Rectangle r, int cFactor)
		{
			// Space is removed by whole-number division, e.g. width 100 with factor 4 gives width
			// 75 offset by 12; a factor of zero throws DivideByZeroException.
			int w = r.Width / cFactor;
			int h = r.Height / cFactor;
			Rectangle rRet = new Rectangle(
					new Point(r.X + w / 2, r.Y + h / 2),
					new Size(r.Width - w, r.Height - h)
				);
			return rRet;
		}
		// shift the angle into the first quadrant (all numbers in radians)
		// set any signs necessary for conversion back to their original quadrant
		// return the result
		// pass back a multiplier for x and y values indicated whether they should be incremented or decremented
		public static double ShiftIntoFirstQuadrant(double drad, out int iMpyX, out int iMpyY)
		{
			iMpyX = iMpyY = 1;
			// Normalizes into [0, 2*pi) first so each quadrant test below sees exactly one range.
			while (drad >= 2 * Math.PI)
				drad -= 2 * Math.PI;
			while (drad < 0)
				drad += 2 * Math.PI;
			// Angles folded in from the second quadrant count back from pi, so the sine and cosine
			// magnitudes stay the same and iMpyX restores the sign.
			if (drad >= Math.PI / 2 && drad < Math.PI)
			{
				drad = Math.PI - drad;
				iMpyX = -1;
			}
			else if (drad >= Math.PI && drad < 3 * Math.PI / 2)
			{
				drad -= Math.PI;
				iMpyX = -1;
				iMpyY = -1;
			}
			else if (drad >= 3 * Math.PI / 2)
			{
				drad = 2 * Math.PI - drad;
				iMpyY = -1;
			}
			return drad;
		}
	}
}
