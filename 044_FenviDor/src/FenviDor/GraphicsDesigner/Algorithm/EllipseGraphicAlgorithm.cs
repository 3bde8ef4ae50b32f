/*
 * Holds the geometry of an elliptical arc graphic: the ellipse rectangle, the graphic's own bounds
 * and the start and end angles. It recomputes these when the graphic is resized by dragging. The
 * constructor stores the inputs, derives a bound placed at the negated ellipse centre, and
 * precomputes quadrant and tangent coefficients for the arc. DragTo scales the half-axes by the
 * width and height ratios and rebuilds the ellipse rectangle. It gets the graphic bound from
 * GraphicAlgorithm and remaps both angles through GetAngle.
 */
using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using PlacementGeometry;

namespace FenviDor.GraphicsDesigner.Algorithm
{
	public class EllipseGraphicAlgorithm
	{
		public Rect EllipseBound { get; private set; }

		public Rect GraphicBound { get; private set; }

        public double StartAngle { get; private set; }
        public double EndAngle { get; private set; }

        public PlacementAlignment DragAlignment { get; private set; }

        public GraphicParam GraphicParam { get; private set; }

        public Rect GraphicRelativeBound { get; private set; }

		public EllipseGraphicAlgorithm(Rect ellipseBound, Rect graphicBound, double startAngle, double endAngle, PlacementAlignment dragAlignment, GraphicParam param)
		{
			var center = ellipseBound.TopLeft;
			double relativeCentreX = -center.X - ellipseBound.Width / 2;
			double relativeCentreY = -center.Y - ellipseBound.Height / 2;
			// The position is the negated centre of the ellipse, so an ellipse at (10,20) sized
			// 100x50 gives (-60,-45) with the graphic's size.
			GraphicRelativeBound = new Rect(relativeCentreX, relativeCentreY, graphicBound.Width, graphicBound.Height);

			GraphicBound = graphicBound;
			DragAlignment = dragAlignment;
			EllipseBound = ellipseBound;
			StartAngle = startAngle;
			EndAngle = endAngle;
			GraphicParam = param;
			// Must run last, because it reads StartAngle and EndAngle from the properties set
			// above.
			CalculateCoefficients();
		}

		protected const double DegreesToRadians = 0.017453292519943295;
		protected int StartQuadrant;
		protected int EndQuadrant;
		protected int HalfTurn;
		protected double StartTan;
		protected double EndTan;
		protected double StartCot;
		protected double EndCot;
		protected double StartTanSquared;
		protected double EndTanSquared;
		protected double StartCotSquared;
		protected double EndCotSquared;
		// The drag algorithms of EllipseDragResizing and EllipseArcDragAlgorithms read these values under longer names.
		protected int MidQuadrant => HalfTurn;
		protected double StartTangent => StartTan;
		protected double EndTangent => EndTan;
		protected double StartCotangent => StartCot;
		protected double EndCotangent => EndCot;
		protected double StartTangentSquared => StartTanSquared;
		protected double EndTangentSquared => EndTanSquared;
		protected double StartCotangentSquared => StartCotSquared;
		protected double EndCotangentSquared => EndCotSquared;

		private void CalculateCoefficients()
		{
			// The start angle is truncated to whole degrees and brought into 0..359, so -30
			// becomes 330.
			int startAngle = (int)(StartAngle % 360);
			if (startAngle < 0)
			{
				startAngle += 360;
			}

			int endAngle = (int)EndAngle % 360;

			// Pushing the end past the start keeps the sweep positive; equal angles become a full
			// turn, and start 300 with end 30 gives end 390.
			if (endAngle <= startAngle)
			{
				endAngle += 360;
			}

			StartTan = Math.Tan(startAngle * DegreesToRadians);
			EndTan = Math.Tan(endAngle * DegreesToRadians);
			StartQuadrant = startAngle / 90;
			EndQuadrant = endAngle / 90;
			// The sum over 180 is the quadrant of the arc's midpoint: 300 and 390 give 3.
			HalfTurn = (endAngle + startAngle) / 180;

			StartCot = 1 / StartTan;
			EndCot = 1 / EndTan;
			StartTanSquared = StartTan * StartTan;
			EndTanSquared = EndTan * EndTan;
			StartCotSquared = 1 / StartTanSquared;
			EndCotSquared = 1 / EndTanSquared;
		}

		public virtual void DragTo(Size newSize, out Rect ellipseBound, out Rect graphicBound, out double startAngle, out double endAngle)
		{
			// Separate width and height ratios allow non-uniform scaling, which is why the angles
			// must be remapped below.
			double r = newSize.Width / GraphicBound.Width;
			double r2 = newSize.Height / GraphicBound.Height;
			double w = EllipseBound.Width / 2 * r;
			double h = EllipseBound.Height / 2 * r2;
			Rect newBound = new Rect(GraphicRelativeBound.Left * r, GraphicRelativeBound.Top * r2, newSize.Width, newSize.Height);
			Vector transparentPos = GetAngleVector(w, h, StartAngle);
			// The ellipse is placed around the scaled centre held in newBound, with w and h as the
			// new half-axes.
			double left = -w - newBound.Left - transparentPos.X;
			double top = -h - newBound.Top - transparentPos.Y;
			ellipseBound = new Rect(left, top, w * 2, h * 2);
			// The anchor opposite the dragged handle stays fixed while the graphic bound grows to
			// newSize.
			graphicBound = GraphicAlgorithm.GetNewBound(GraphicBound, PlacementAlignmentExtensions.GetOppositeAnchorPoint(DragAlignment), GraphicParam, newSize);
			// Scaling x by r and y by r2 multiplies each tangent by r2/r. With r=2 and r2=1, 45
			// degrees becomes about 26.57.
			startAngle = GetAngle(r2 / r, StartAngle);
			endAngle = GetAngle(r2 / r, EndAngle);
		}

		public virtual void EditTo(double newAnlge1, double newEndAngle, out Rect ellipseBound, out Rect graphicBound)
		{
			ellipseBound = default (Rect);
			graphicBound = default (Rect);
		}

		protected Vector GetAngleVector(double a, double b, double angle)
		{
		    var a2 = angle - angle;
		    double x, y;
		    if (Math.Abs(a2) < 0.0001)
		    {
		        x = 0;
		        y = 0;
		    }
		    else
		    {
                double rad = angle * DegreesToRadians;
                double k = Math.Tan(rad);
                double cos = Math.Cos(rad);
                double x1 = a * a * k;
                x = -a*x1*b*Math.Pow(b*b + x1*k, -1.5)*a2*DegreesToRadians/cos/cos;
                y = k*x;
            }
                
		    return new Vector(x, y);
		}

		protected double GetAngle(double k, double angle)
		{
			angle %= 360;

			if (angle < 0)
			{
				angle += 360;
			}

			// Math.Atan only returns -90..90 degrees, so the checks below restore the quadrant of
			// the normalized input.
			double ret = Math.Atan(k * Math.Tan(angle * DegreesToRadians)) / DegreesToRadians;

			// A negative result lies in the second or fourth quadrant: with k=1, 135 gives -45 and
			// then 135, and 315 gives -45 and then 315.
			if (ret < 0)
			{
				if (angle <= 180)
				{
					ret += 180;
				}
				else
				{
					ret += 360;
				}

				return ret;
			}

			// A positive result for an input past 90 is in the third quadrant: 200 gives 20 and
			// then 200.
			if (angle > 90)
			{
				ret += 180;
			}

			return ret;
		}
	}
}
