/*
 * Draws a selection-style outline: a solid white one-pixel rectangle with a black dashed one-pixel
 * rectangle on top, both stretched over the element's full layout box. The two rectangles are
 * private visual children, registered in the constructor and exposed through VisualChildrenCount
 * and GetVisualChild, then measured and arranged alongside the element. Subclasses inherit the
 * fill, line and shadow dependency properties from FrameworkElementBase.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes {
    public abstract class DefaultShape : FrameworkElementBase {
        private readonly System.Windows.Shapes.Rectangle _whiteRect;
        private readonly System.Windows.Shapes.Rectangle _blackRect;

        protected DefaultShape() {
            // The transparent fill, unlike a null fill, makes the inside of the outline
            // hit-testable.
            _whiteRect = new System.Windows.Shapes.Rectangle {
                StrokeThickness = 1,
                Stroke = new SolidColorBrush(Colors.White),
                Fill = new SolidColorBrush(Colors.Transparent)
            };
            _blackRect = new System.Windows.Shapes.Rectangle {
                StrokeThickness = 1,
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeDashArray = new DoubleCollection {12, 4}
            };
            // Order matters: index 0 renders first, so the black dashes land on top of the white
            // line.
            AddVisualChild(_whiteRect);
            AddVisualChild(_blackRect);
        }

        protected override int VisualChildrenCount {
            get { return 2; }
        }

        protected override Visual GetVisualChild(int index) {
            if (index == 0)
                return _whiteRect;
            if (index == 1)
                return _blackRect;
            // Only indices 0 and 1 exist, matching the fixed count of 2 above.
            throw new IndexOutOfRangeException();
        }

        protected override Size ArrangeOverride(Size finalSize) {
            _whiteRect.Arrange(new Rect(finalSize));
            _blackRect.Arrange(new Rect(finalSize));
            return base.ArrangeOverride(finalSize);
        }

        protected override Size MeasureOverride(Size availableSize) {
            _whiteRect.Measure(availableSize);
            // The rectangles' own desired sizes are discarded; the element's size comes from the
            // base call.
            _blackRect.Measure(availableSize);
            return base.MeasureOverride(availableSize);
        }
    }
}
