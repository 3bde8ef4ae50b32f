/*
 * Abstract base for designer shapes that paint themselves into an off-screen bitmap and then draw
 * that bitmap. OnRender fetches draw parameters from GetDrawPrm and may switch on anti-aliasing
 * from the project's global configuration. It then asks CalculateGraphicDstRect for the target
 * area and lets DrawGraphics fill a buffer that BitmapHelper supplies. Subclasses customise those
 * three virtual steps. Hit testing reuses the bitmap and DstRect left by the last render, checking
 * nearby pixels for opacity; before any render it falls back to the base test.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using System.Windows.Media.Imaging;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Services;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public abstract class GraphicsBase : FrameworkElementBase
    {
        public DrawingMode DrawingMode
        {
            get; set;
        }

        /// <summary>
        /// Result of the most recent OnRender; hit testing reads its pixels and sizes.
        /// </summary>
        private BitmapSource _bitmapSource;

        /// <summary>
        /// Drawn area in the element's own coordinates, i.e. the canvas-space target minus
        /// Canvas.Left/Top; only OnRender sets it.
        /// </summary>
        public Rect DstRect { get; private set; }

        /// <summary>
        /// Unrotated layout box at the element's origin, sized from ActualWidth and ActualHeight.
        /// </summary>
        public Rect SrcRect
        {
            get
            {
                return new Rect(0, 0, ActualWidth, ActualHeight);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var prm = GetDrawPrm();

            // 这里开始设置抗锯齿
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                var modle = HmiServices.ProjectService.CurrentProject.Services.GlobalConfigurationService as IGlobalConfigModel;
                if (modle != null)
                {
                    // The test below enables anti-aliasing only when the option is on, the pen
                    // flag is at most 1, the shadow value is not positive, and these low two bits
                    // are 0 (below 2 and not 1), with the whole brush flag at most 1.
                    var flag = prm._brh._flag & 0x3;

                    // 抗锯齿是勾选的  
                    if (modle.IsAntiAliasing
                        && prm._pen._flag <= 1
                        && prm._shd._c <= 0
                        && flag < 2 && flag != 1
                        && prm._brh._flag <= 1)
                    {
                        prm.UseAntiAliasing();
                    }
                }
            }

            // Canvas-space rectangle to paint; the base version returns SrcRect, subclasses may
            // enlarge or rotate it.
            Rect dstRect = CalculateGraphicDstRect(prm); // 这是转过的， 实际坐标位置
            var dstPoint = GetTopLeft();
            // Example: dstRect at (110, 60) with Canvas.Left 100 and Top 50 gives DstRect at (10,
            // 10), same size.
            DstRect = new Rect(dstRect.Left - dstPoint.X, dstRect.Top - dstPoint.Y, dstRect.Width, dstRect.Height);
            // The bitmap is sized to dstRect; the callback gets the pixel buffer pointer and hands
            // DrawGraphics the canvas-space rectangle and color depth with it.
            _bitmapSource = BitmapHelper.GetBitmapSource(
                dstRect.Width, 
                dstRect.Height, 
                delegate(IntPtr t)
                {
                    var buf = new DspBuf
                    {
                        _rt = new TRect(dstRect.X, dstRect.Y, dstRect.Width, dstRect.Height),
                        _buf = t,
                        _colorBits = ColorBits
                    };
                    DrawGraphics(prm, buf, drawingContext);
                });
            // Drawn at the local DstRect position because the DrawingContext uses the element's
            // own coordinates.
            drawingContext.DrawImage(_bitmapSource, new Rect(DstRect.X, DstRect.Y, dstRect.Width, dstRect.Height));
        }

        protected virtual DrawPrm GetDrawPrm()
        {
            return PropertiesParser.Parse(this, ColorBits);
        }

        protected virtual Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            return SrcRect;
        }

        protected virtual void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext) { }

        /// <summary>
        /// A point inside DstRect (edges inclusive) is converted to bitmap pixels and clamped to
        /// the last row or column. It counts as a hit only if an opaque pixel lies nearby;
        /// otherwise a result with no visual is returned in place of this element.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            Point point = hitTestParameters.HitPoint;
            if (_bitmapSource != null)
            {
                if (DstRect.X <= point.X && point.X <= DstRect.X + DstRect.Width)
                {
                    if (DstRect.Y <= point.Y && point.Y <= DstRect.Y + DstRect.Height)
                    {
                        double x = point.X - DstRect.X;
                        if (x >= _bitmapSource.Width)
                            x = _bitmapSource.Width - 1;
                        double y = point.Y - DstRect.Y;
                        if (y >= _bitmapSource.Height)
                            y = _bitmapSource.Height - 1;
                        if (ContainsColor(x, y))
                            return base.HitTestCore(hitTestParameters);
                        else
                            return new PointHitTestResult(null, hitTestParameters.HitPoint);
                    }
                }
            }
            return base.HitTestCore(hitTestParameters);
        }

        /// <summary>
        /// Lets subclasses skip the pixel-based test and use the plain layout test.
        /// </summary>
        protected HitTestResult BaseHitTestCore(PointHitTestParameters hitTestParameters)
        {
            return base.HitTestCore(hitTestParameters);
        }

        protected Point GetTopLeft()
        {
            double left = Canvas.GetLeft(this);
            double top = Canvas.GetTop(this);
            // Canvas.GetLeft/GetTop give NaN when no position was set; that is treated as 0.
            if (double.IsNaN(left)) left = 0;
            if (double.IsNaN(top)) top = 0;

            return new Point(left, top);
        }

        /// <summary>
        /// Converts DstRect back to canvas coordinates by adding the element's position.
        /// </summary>
        protected Rect GetInWindowDstRect()
        {
            Rect dstRect = DstRect;
            var topLeft = GetTopLeft();
            dstRect.Offset(topLeft.X, topLeft.Y);

            return dstRect;
        }

        protected Rect GetInWindowSrcRect()
        {
            Rect srcRect = SrcRect;
            var topLeft = GetTopLeft();
            srcRect.Offset(topLeft.X, topLeft.Y);

            return srcRect;
        }

        private bool ContainsColor(double x, double y)
        {
            if (_bitmapSource == null)
                return false;

            // Searches a square of radius three times the current zoom, clipped to the bitmap.
            // Example: zoom 2 gives range 6, so x = 3 scans columns 0 to 9 if the bitmap is wide
            // enough.
            double range = AppService.Invoke<double>("GetCurrentZoom", new object[0]) * 3;
            double left = Math.Max(0, x - range);
            double right = Math.Min(_bitmapSource.Width - 1, x + range);
            double top = Math.Max(0, y - range);
            double bottom = Math.Min(_bitmapSource.Height - 1, y + range);
            for (double i = left; i <= right; i++)
            {
                for (double j = top; j <= bottom; j++)
                {
                    // Stops at the first non-transparent pixel, so large opaque areas return
                    // quickly.
                    if (!BitmapSourceHelper.IsTransparent(_bitmapSource, i, j))
                        return true;
                }
            }
            return false;
        }

        public virtual Rect GetGraphicRect()
        {
            return this.SrcRect;
        }

        public virtual void CommitProperties()
        {
            // Attached-property paths are passed in binding syntax so listeners bound to them
            // refresh.
            NotifyPropertyChanged("(Canvas.Left)");
            NotifyPropertyChanged("(Canvas.Top)");
            NotifyPropertyChanged(WidthProperty.Name);
            NotifyPropertyChanged(HeightProperty.Name);
        }

        public virtual Rect GetGraphicSuggestBound(Rect refBound)
        {
            EnsureEffectiveBound(ref refBound);
            return refBound;
        }

        /// <summary>
        /// Width or height that is NaN or below MinWidth/MinHeight is raised to that minimum, e.g.
        /// width 2 with MinWidth 10 becomes 10. A NaN position is replaced by the current canvas
        /// position, which is itself NaN if never set.
        /// </summary>
        protected void EnsureEffectiveBound(ref Rect newBound)
        {
            if (Double.IsNaN(newBound.Width) || newBound.Width < this.MinWidth)
            {
                newBound.Width = this.MinWidth;
            }
            if (Double.IsNaN(newBound.Height) || newBound.Height < this.MinHeight)
            {
                newBound.Height = this.MinHeight;
            }
            if (Double.IsNaN(newBound.Left))
            {
                newBound.X = Canvas.GetLeft(this);
            }
            if (Double.IsNaN(newBound.Top))
            {
                newBound.Y = Canvas.GetTop(this);
            }
        }
    
    }
}
