/*
 * Geometry helpers for links between ports: each port location is first shifted to an elbow point
 * beside the port, and the segment between the two elbows drives hit testing, channel choice and
 * marker placement. IsInRegion builds a four-corner band around that segment and tests a point
 * against it, IsInputChannel decides which end a click is nearer, and GetInspectionPointPosition
 * places a point a quarter of the way along from one end and then pulls it toward the midpoint.
 * The class keeps no state besides its logger.
 */
using System;
using System.Drawing;
using log4net;

namespace Elvizo.IXNEDEX.Controls.Canvas.Objects
{
	/// <summary>
  /// Class implements the functionality required to identify and scan context of link regions.
  /// </summary>
	public class CanvasAlgorithms
	{
		/// <summary>
		/// Horizontal shift from a source port to its elbow; it is also the corner offset and
		/// half-width of the hit-test band, and the step used to extend sloped segments.
		/// </summary>
		const int FROM_PORT_TO_ELBOW_X_OFFSET = 20;
		/// <summary>
		/// Target ports get their elbow 7 units to the left; both ends move 6 units down in Y.
		/// </summary>
		const int TO_PORT_TO_ELBOW_X_OFFSET = -7;
		const int PORT_TO_ELBOW_Y_OFFSET = 6;
		/// <summary>
		/// If the click's horizontal distances to the two elbows differ by less than this,
		/// IsInputChannel compares vertical distances instead.
		/// </summary>
		const int MIN_X_DISTANCE_DIFFERENCE = 5;
		const int MOVE_DETECTION_DISTANCE = 20;

		static readonly ILog log = LogManager.GetLogger(typeof(CanvasAlgorithms));

		public bool IsInputChannel(ICanvasLink canvasLink, PointF pointClicked)
		{
			PointF from = ElbowLocation(canvasLink.FromCanvasPort.Location, true);
			PointF to = ElbowLocation(canvasLink.ToCanvasPort.Location, false);

			return IsInputChannel(pointClicked, from, to);
		}
		// Determines whether this slot contains a location
		public bool IsInRegion(PointF scanLocation, ICanvasLink link)
		{
			return IsInRegion(scanLocation, ElbowLocation(link.FromCanvasPort.Location, true), ElbowLocation(link.ToCanvasPort.Location, false));
		}

		public PointF GetInspectionPointPosition(ICanvasLink link, bool isInputChannel)
		{
			// A missing link or port yields PointF.Empty rather than an exception.
			if (link != null && link.FromCanvasPort != null && link.ToCanvasPort != null) {
				PointF paintingStart = ElbowLocation(link.FromCanvasPort.Location, true);
				PointF paintingEnd = ElbowLocation(link.ToCanvasPort.Location, false);
				CanvasLink canvasLink = link as CanvasLink;
				bool isOrthogonal = false;
				if (canvasLink != null) {
					isOrthogonal = canvasLink.Orthogonal;
				}

				// For the input channel the measurement starts at the target elbow and heads
				// toward the source; otherwise it starts at the source elbow.
				PointF newPoint = isInputChannel ? GetInspectionPointPosition(paintingEnd, paintingStart, isOrthogonal) :
					GetInspectionPointPosition(paintingStart, paintingEnd, isOrthogonal);
				// if leftmost
				if (IsLeftMost(paintingStart, paintingEnd)) {
					newPoint = isInputChannel ? AdjustNewPositionForLeftMost(paintingEnd, paintingStart, newPoint) :
						AdjustNewPositionForLeftMost(paintingStart, paintingEnd, newPoint);
				}

				else {
					newPoint = isInputChannel ? AdjustNewPositionForTopMost(paintingEnd, paintingStart, newPoint) :
						AdjustNewPositionForTopMost(paintingStart, paintingEnd, newPoint);
				}
				return newPoint;
			}
			return PointF.Empty;
		}

		public PointF GetInspectionPointPosition(PointF point1, PointF point2, bool isOrthogonal)
		{
			log.DebugFormat("Starting points (x1, y1) = ( {0}, {1} ) and (x2, y2) = ( {2}, {3} )", point1.X, point1.Y, point2.X, point2.Y);
			PointF newPoint = new PointF();

			// An orthogonal link is treated as horizontal, so the point moves only in X by a
			// quarter of the straight-line distance: (0,0) to (40,30) gives 12.5 and (12.5, 0),
			// while the true slope 0.75 would give (10, 7) from Position.
			float slope = isOrthogonal ? 0.0f : GetSlope(point1, point2);
			float distance = (GetDistance(point1, point2)) / 4;
			// Equal X with different Y gives an infinite slope.
			if (float.IsInfinity(slope)) {
				//vertical
				bool isTopMost = IsTopMost(point1, point2);
				newPoint.Y = (point1.Y + distance * (isTopMost ? 1 : -1));
				newPoint.X = point1.X;
			}
			else if (slope == 0) {
				//horizontal
				bool isLeftMost = IsLeftMost(point1, point2);
				newPoint.X = (point1.X + distance * (isLeftMost ? 1 : -1));
				newPoint.Y = point1.Y;
			}
			else {
				bool isLeftMost = IsLeftMost(point1, point2);
				// Passing !isLeftMost picks the root on point2's side, so the point moves toward
				// point2.
				newPoint = Position(slope, point1, !isLeftMost, distance);
			}
			return newPoint;
		}

		PointF AdjustNewPositionForLeftMost(PointF point1, PointF point2, PointF newPosition)
		{
			bool isLeftMost = IsLeftMost(point1, point2);
			PointF halfPoint = new PointF {  X = (point1.X + point2.X) / 2, Y = (point1.Y + point2.Y) / 2 };
			// Clamps when the point has passed the midpoint in X, which the orthogonal case can do
			// on steep segments: (0,0) to (20,100) gives X about 25.5, clamped to 10 with Y
			// (50+0)/2 = 25.
			if ((isLeftMost && newPosition.X > halfPoint.X) || (!isLeftMost && newPosition.X < halfPoint.X)) {
				newPosition.X = halfPoint.X;
				newPosition.Y = (halfPoint.Y + newPosition.Y) / 2;
			}
			return newPosition;
		}

		PointF AdjustNewPositionForTopMost(PointF point1, PointF point2, PointF newPosition)
		{
			bool isTopMost = IsTopMost(point1, point2);
			PointF halfPoint = new PointF {  X = (point1.X + point2.X) / 2, Y = (point1.Y + point2.Y) / 2 };
			// Fires when newPosition.Y lies on point1's side of the midpoint Y, with an exact tie
			// left unchanged; X then snaps back to point1.X and Y moves halfway toward the
			// midpoint.
			if ((isTopMost && newPosition.Y < halfPoint.Y) || (!isTopMost && newPosition.Y > halfPoint.Y)) {
				newPosition.X = point1.X;
				newPosition.Y = (halfPoint.Y + newPosition.Y) / 2;
			}
			return newPosition;
		}

		// Method used mainly for unit-testing the class
		public bool IsInputChannel(PointF pointClicked, PointF fromLocation, PointF toLocation)
		{
			bool inputChannel = false;
			int fromX = (int) Math.Abs(fromLocation.X - pointClicked.X);
			int toX = (int) Math.Abs(toLocation.X - pointClicked.X);
			int xDifference = Math.Abs(fromX - toX);
			log.DebugFormat("click X={0}, Y={1}", pointClicked.X, pointClicked.Y);
			log.DebugFormat("from X={0}, Y={1}", fromLocation.X, fromLocation.Y);
			log.DebugFormat("to X={0}, Y={1}", toLocation.X, toLocation.Y);
			log.DebugFormat("distance From.X={0}, To.X={1}", fromX, toX);
			// Example: elbows at X 120 and 293 with a click at X 150 give distances 30 and 143, so
			// the click is nearer the source and counts as output; in the Y fallback a tie counts
			// as input.
			if (xDifference < MIN_X_DISTANCE_DIFFERENCE) {
				int fromY = (int) Math.Abs(fromLocation.Y - pointClicked.Y);
				int toY = (int) Math.Abs(toLocation.Y - pointClicked.Y);
				if (fromY < toY) {
					inputChannel = false;
				}
				else {
					inputChannel = true;
				}
			}

			else if (fromX < toX) {
				inputChannel = false;
			}

			else if (fromX > toX) {
				inputChannel = true;
			}

			return  inputChannel;
		}

		// Method will be used mainly for unit-testing the class; pass in the start and end point of the line in form or
		// location of the port which the flow canvasLink will take/does take so as to calculate the region it possesses
		public bool IsInRegion(PointF testPoint, PointF point1, PointF point2)
		{
			//create a small graphics path hit test for region
			System.Drawing.Drawing2D.GraphicsPath path =
				new System.Drawing.Drawing2D.GraphicsPath();
			PointF[] points = PolygonPoints(point1, point2);
			path.AddPolygon(points);

			if (path.IsVisible(testPoint)) {
				return true;
			}

			return false;
		}

		//Returns 4 points describing a rectangle whose long sides are perpendicular to point1 and point2
		private PointF[] PolygonPoints(PointF point1, PointF point2)
		{
			log.DebugFormat("Starting points (x1, y1) = ( {0}, {1} ) and (x2, y2) = ( {2}, {3} )", point1.X, point1.Y, point2.X, point2.Y);
			PointF firstPoint;
			PointF secondPoint;
			PointF thirdPoint;
			PointF fourthPoint;
			float slope = GetSlope(point1, point2);
			// Only the sloped branch uses this, as the perpendicular direction for the band's
			// sides.
			float slopeN = -1 / slope;
			if (float.IsInfinity(slope)) {
				//vertical
				bool isTopMost = IsTopMost(point1, point2);
				// Example: (100,50) and (100,150) give (80,30), (120,30), (120,170), (80,170),
				// reaching 20 past each end and 20 to either side.
				firstPoint = Corner(point1, true, isTopMost);
				secondPoint = Corner(point1, false, isTopMost);
				thirdPoint = Corner(point2, false, !isTopMost);
				fourthPoint = Corner(point2, true, !isTopMost);
			}
			else if (slope == 0) {
				//horizontal
				bool isLeftMost = IsLeftMost(point1, point2);
				// Example: (50,100) and (150,100) give (30,80), (30,120), (170,120), (170,80).
				firstPoint = Corner(point1, isLeftMost, true);
				secondPoint = Corner(point1, isLeftMost, false);
				thirdPoint = Corner(point2, !isLeftMost, false);
				fourthPoint = Corner(point2, !isLeftMost, true);
			}
			else {
				bool isLeftMost = IsLeftMost(point1, point2);
				// Each end is first pushed 20 units outward along the line, away from the other
				// end, then offset 20 units both ways along the perpendicular; the corners follow
				// one another around the band so AddPolygon gets a non-crossing outline.
				point1 = Corner(slope, point1, isLeftMost);
				point2 = Corner(slope, point2, !isLeftMost);
				firstPoint = Corner(slopeN, point1, true);
				secondPoint = Corner(slopeN, point1, false);
				thirdPoint = Corner(slopeN, point2, false);
				fourthPoint = Corner(slopeN, point2, true);
			}
			return new PointF[4] {firstPoint, secondPoint, thirdPoint, fourthPoint};
		}

		// Determine whether the link originates from Top-Most or Left-Most point
		private bool IsLeftMost(PointF point1, PointF point2)
		{
			// Ties count as leftmost here, and as topmost in IsTopMost.
			return point1.X <= point2.X;
		}

		private bool IsTopMost(PointF point1, PointF point2)
		{
			return point1.Y <= point2.Y;
		}

		// Get the slope of the linking lines
		private float GetSlope(PointF point1, PointF point2)
		{
			return (point1.Y - point2.Y) / (point1.X - point2.X);
		}

		// Get the distance between 2 points
		private float GetDistance(PointF point1, PointF point2)
		{
			return (float) Math.Sqrt(Math.Pow((point1.Y - point2.Y), 2) + Math.Pow((point1.X - point2.X), 2));
		}

		private PointF Corner(PointF point, bool leftMost, bool topMost)
		{
			int leftInt = leftMost ? -1 : 1;
			int topInt = topMost ? -1 : 1;
			// Coordinates are truncated to int, then shifted by 20 on both axes.
			return new PointF((int) point.X + leftInt * FROM_PORT_TO_ELBOW_X_OFFSET, (int) point.Y + topInt * FROM_PORT_TO_ELBOW_X_OFFSET);
		}

		private Point Corner(float slope, PointF point, bool leftMostX)
		{
			return Position(slope, point, leftMostX, FROM_PORT_TO_ELBOW_X_OFFSET);
		}

		/// <summary>
		/// We should get here by bisecting a small circle centered at point and having
		/// a radius equal to [distance], with a perpendicular line of slope [slope] passing through
		/// [point].
		/// </summary>
		private Point Position(float slope, PointF point, bool leftMostX, float distance)
		{
			float radius = distance;
			int leftInt = leftMostX ? -1 : 1;
			float bTerm = -2 * point.X;
			// Solves (x - px)²(m² + 1) = r² as a quadratic whose roots are px ± r/√(m² + 1), and
			// leftMostX picks the minus root; with slope 1 and radius 20 from (0,0), x is ±14.14,
			// returned as (14,14) or (-14,-14) after truncation.
			float cTerm = (point.X * point.X) - ((radius * radius) / (((slope * slope) + 1)));
			log.DebugFormat("Postion method variable c = {0}", cTerm);
			double x = (-bTerm + (leftInt * Math.Sqrt((bTerm * bTerm) - 4 * cTerm))) / 2;
			double y = (slope * (x - point.X)) + point.Y;
			log.DebugFormat("Corner point (x, y) = ( {0}, {1} )", x, y);
			return new Point((int) x, (int) y);
		}

		// Find the portOffset point for each side
		private PointF ElbowLocation(PointF point, bool fromPort)
		{
			// Example: a source port at (100,100) gives elbow (120,106), and a target port at
			// (300,100) gives (293,106).
			return new PointF {  X = point.X + (fromPort ? FROM_PORT_TO_ELBOW_X_OFFSET : TO_PORT_TO_ELBOW_X_OFFSET), Y = point.Y + PORT_TO_ELBOW_Y_OFFSET };
		}
	}
}
