/*
 * Keeps an editable list of points for a shape and mirrors it as a space-separated string
 * dependency property in invariant culture, such as "0,0 10,5 ". Whenever the string changes, the
 * list is rebuilt from it and TopLeft and BottomRight are recomputed as a bounding box widened to
 * MinWidth and MinHeight. The editing methods change the list and then write the string back,
 * which parses it again, so the string is the source that wins. In Resize drawing mode, changes to
 * size or canvas position rescale every point into the new bounds.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public abstract class PointsGraphicsBase : GraphicsBase
    {

        #region 点属性

        public string PointCollectionString
        {
            get { return (string)GetValue(PointCollectionStringProperty); }
            // The invariant-culture conversion returns the same string. Any change here re-parses
            // the points through the change callback.
            set { SetValue(PointCollectionStringProperty, value.ToString(CultureInfo.InvariantCulture)); }
        }

        public static readonly DependencyProperty PointCollectionStringProperty =
            DependencyProperty.Register("PointCollectionString", typeof(string),
            typeof(PointsGraphicsBase), new FrameworkPropertyMetadata(string.Empty,
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
             OnPointCollectionStringPropertyChanged));

        private static void OnPointCollectionStringPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var graphicsBase = sender as PointsGraphicsBase;
            if (graphicsBase == null)
            {
                return;
            }
            var newCollcetion = e.NewValue as string;
            if (newCollcetion != null) graphicsBase.OnPointCollectionStringChanged(newCollcetion.ToString(CultureInfo.InvariantCulture));
        }
        private void OnPointCollectionStringChanged(string newCollcetion)
        {
            // The list is cleared even for an empty string. In that case no bounds are recomputed,
            // so TopLeft and BottomRight keep their previous values.
            _pointCollection.Clear();
            if (!string.IsNullOrEmpty(newCollcetion))
            {
                // Empty tokens from repeated or trailing spaces are dropped. For example, "0,0
                // 10,5 " yields two points, each parsed from an "x,y" token.
                var pointsStrings = newCollcetion.Split(' ').Where(t => !string.IsNullOrEmpty(t));

                foreach (var pointsString in pointsStrings)
                {
                    _pointCollection.Add(Point.Parse(pointsString.ToString(CultureInfo.InvariantCulture)));
                }
                AnalysePointCollection();
            }
            // Set after every parse for derived classes to read. Nothing in this class clears it.
            PointColStringChanged = true;
        }


        #endregion

        private readonly PointCollection _pointCollection = new PointCollection();
        protected bool PointColStringChanged;
        #region 辅助属性
        public Point TopLeft { get; private set; }
        public Point BottomRight { get; private set; }
        #endregion


        #region 编辑时属性

        /// <summary>
        /// Out-of-range indexes throw from the underlying PointCollection.
        /// </summary>
        public Point this[int index]
        {
            get
            {
                return _pointCollection[index];
            }
        }

        public void SetPoint(Point newPt, int index)
        {
            if (index < 0)
                throw new IndexOutOfRangeException("index");
            // Any index at or past the end appends rather than placing the point. For example,
            // index 7 on a three-point list adds a fourth point.
            if (index >= _pointCollection.Count)
            {
                AddPoint(newPt);
                return;
            }

            // Skipping equal points avoids rewriting the string, which would otherwise rebuild the
            // whole list.
            if (_pointCollection[index] != newPt)
            {
                _pointCollection[index] = newPt;
                PointCollectionString = GetPointCollectionString();
            }
        }

        private void AddPoint(Point newPt)
        {
            _pointCollection.Add(newPt);
            PointCollectionString = GetPointCollectionString();
        }

        /// <summary>
        /// Unlike the Point overload, this one requires an existing index, because it needs the
        /// current point to add the delta to.
        /// </summary>
        public void SetPoint(Vector delta, int index)
        {
            if (index < 0 || index >= _pointCollection.Count)
                throw new IndexOutOfRangeException("index");

            Point newPt = _pointCollection[index] + delta;
            SetPoint(newPt, index);
        }

        public void RemovePoint(int index)
        {
            _pointCollection.RemoveAt(index);
            PointCollectionString = GetPointCollectionString();
        }

        /// <summary>
        /// Points are first made relative to the stored TopLeft. For example, (15,20) with TopLeft
        /// (10,10) becomes (5,10). When relativeToBound is false, they are then offset by
        /// GetTopLeft.
        /// </summary>
        public Point[] GetPoints(bool relativeToBound)
        {
            var points = new Point[_pointCollection.Count];
            for (int i = 0; i < _pointCollection.Count; i++)
            {
                points[i].X = _pointCollection[i].X - TopLeft.X;
                points[i].Y = _pointCollection[i].Y - TopLeft.Y;
            }
            if (relativeToBound)
                return points;
            Point curTopLeft = GetTopLeft();
            for (int i = 0; i < _pointCollection.Count; i++)
            {
                points[i].Offset(curTopLeft.X, curTopLeft.Y);
            }
            return points;
        }

        private void AnalysePointCollection()
        {
            // If parsing produced no points, the bounds start from zero and are then only widened
            // to the minimum size.
            double left = 0;
            double top = 0;
            double right = 0;
            double bottom = 0;
            for (int i = 0; i < _pointCollection.Count; i++)
            {
                var pt = _pointCollection[i];
                if (i == 0)
                {
                    left = pt.X;
                    right = pt.X;
                    top = pt.Y;
                    bottom = pt.Y;
                    continue;
                }
                left = pt.X < left ? pt.X : left;
                right = pt.X > right ? pt.X : right;
                top = pt.Y < top ? pt.Y : top;
                bottom = pt.Y > bottom ? pt.Y : bottom;
            }
            // Enforces a minimum size. For example, the points (0,0) and (10,0) with MinHeight 4
            // give BottomRight (10,4), so a flat line still has a usable bound.
            if (right - left < MinWidth)
                right = left + MinWidth;
            if (bottom - top < MinHeight)
                bottom = top + MinHeight;
            TopLeft = new Point(left, top);
            BottomRight = new Point(right, bottom);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (DrawingMode != DrawingMode.Resize)
                return;

            // Only size and canvas position changes rescale the points. The string change made by
            // ChangeBounds is none of these, so it does not start the rescale again.
            if (e.Property == WidthProperty || e.Property == HeightProperty || e.Property == Canvas.TopProperty || e.Property == Canvas.LeftProperty)
            {
                // With Width or Height unset (NaN), the target rect cannot be formed, so the
                // points are left alone.
                if (!double.IsNaN(Width) && !double.IsNaN(Height))
                {
                    double left = Canvas.GetLeft(this);
                    // An unset Canvas.Left or Canvas.Top falls back to the stored bounds, so the
                    // shape stays where its points already are.
                    if (double.IsNaN(left))
                        left = TopLeft.X;
                    double top = Canvas.GetTop(this);
                    if (double.IsNaN(top))
                        top = TopLeft.Y;
                    var srcRect = new Rect(left, top, Width, Height);

                    Rect dstRect = GetGraphicSuggestBound(srcRect);

                    ChangeBounds(dstRect);
                }
            }
        }

        #endregion

        #region 重写基类

        public override Rect GetGraphicRect()
        {
            // Because of the widening, this rect is never smaller than MinWidth by MinHeight.
            return new Rect(TopLeft, BottomRight);
        }

        public virtual int ControlPtCount
        {
            get { return _pointCollection.Count; }
        }

        /// <summary>
        /// Returns the point relative to TopLeft, the same frame as GetPoints(true).
        /// </summary>
        public virtual Point GetControlPtPostion(int index)
        {
            Point point = _pointCollection[index];
            point.Offset(-TopLeft.X, -TopLeft.Y);
            return point;
        }

        #endregion

        public void ChangeBounds(Rect dstBound)
        {
            // Both sides are floored at the minimum size, so a zero-width or zero-height bound
            // does not divide by zero when the minimum is positive. For example, a bound 20 wide
            // scaled to 40 gives scaleX 2, so a relative X of 5 becomes 10 plus dstBound.Left.
            double scaleX = Math.Max(dstBound.Width, MinWidth) / Math.Max(BottomRight.X - TopLeft.X, MinWidth);
            double scaleY = Math.Max(dstBound.Height, MinHeight) / Math.Max(BottomRight.Y - TopLeft.Y, MinHeight);

            Point[] points = GetPoints(true);
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X *= scaleX;
                points[i].Y *= scaleY;
                points[i].Offset(dstBound.Left, dstBound.Top);
                // Points are written in place first. The string assignment below then rebuilds the
                // list from them and recomputes the bounds.
                _pointCollection[i] = points[i];
            }
            PointCollectionString = GetPointCollectionString();
            if (DrawingMode == DrawingMode.Resize)
                NotifyPropertyChanged(PointCollectionStringProperty.Name);
        }

        private string GetPointCollectionString()
        {
            // Each point is followed by a space, so the result ends with a trailing space, which
            // parsing ignores. An empty list gives an empty string.
            return _pointCollection.Aggregate(string.Empty, (current, point) => current + (point.ToString(CultureInfo.InvariantCulture) + " "));
        }
    }

}
