/*
 * Gives an element a visible outline and a hit area that covers only its border. Two framework
 * rectangles are added as visual children, measured with the element's available size and arranged
 * to its full final size. One has a solid white stroke and the other a dashed black stroke, so the
 * border shows on both light and dark backgrounds. Hit testing accepts only points near the edge,
 * not the interior.
 */
using System.Windows;
using System.Windows.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using Shapes = System.Windows.Shapes;

    public class RectangleArrangeAndMeasureBase : FrameworkElementBase
    {
        private readonly Shapes.Rectangle _whiteRect;
        private readonly Shapes.Rectangle _blackRect;

        public RectangleArrangeAndMeasureBase()
        {
            _whiteRect = new Shapes.Rectangle
            {
                StrokeThickness = 1,
                Stroke = new SolidColorBrush(Colors.White)
            };

            // The dash array is in units of stroke thickness: 12 drawn, then a gap of 4 through
            // which the white stroke shows.
            _blackRect = new Shapes.Rectangle
            {
                StrokeThickness = 1,
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeDashArray = new DoubleCollection {12, 4}
            };

            // AddVisualChild makes this element each rectangle's visual parent;
            // VisualChildrenCount and GetVisualChild must report the same two objects for them to
            // render.
            AddVisualChild(_whiteRect);
            AddVisualChild(_blackRect);
        }

        protected override int VisualChildrenCount => 2;

        /// <summary>
        /// Index 0 is the white rectangle and index 1 the black one, so the black dashes are drawn
        /// over the white line; any other index throws.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index == 0)
            {
                return _whiteRect;
            }

            if (index == 1)
            {
                return _blackRect;
            }

            throw new System.IndexOutOfRangeException();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _whiteRect.Arrange(new Rect(finalSize));
            _blackRect.Arrange(new Rect(finalSize));

            return base.ArrangeOverride(finalSize);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            _whiteRect.Measure(availableSize);
            _blackRect.Measure(availableSize);

            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// A transparent pen 10 wide makes the hit band reach about 5 units on either side of the
        /// bounds' edge. Points deeper inside return null, so clicks fall through the interior.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // draw transparent RectangleGeometry to receive mouse event.
            var rectg = new RectangleGeometry(new Rect(RenderSize));

            if (rectg.StrokeContains(new Pen(new SolidColorBrush(Colors.Transparent), 10), hitTestParameters.HitPoint))
            {
                return new PointHitTestResult(this, hitTestParameters.HitPoint);
            }

            return null;
        }
    }
}
