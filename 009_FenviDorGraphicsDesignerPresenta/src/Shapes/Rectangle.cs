/*
 * Draws a rectangle-shaped graphic into a pixel buffer through the DrawRect routines, using
 * drawing parameters built from the attached shape properties. BorderStrategy decides how the
 * outline is drawn. For Inner, GetDrawPrm removes the pen so FGLDrawRect strokes nothing, and
 * DrawGraphics then draws a separate frame with the attached line width and color.
 * CalculateGraphicDstRect and GetBounds pass these same pen-less parameters to FGLGetDstRect.
 * OnRender skips all drawing when neither fill nor line is in use.
 */
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using JetBrains.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    ///     Draws rounded rectangles and circles/ellipses.
    /// </summary>
    public class Rectangle : GraphicsBase
    {
        #region RectangleType Property

        /// <summary>
        /// Defaults to RectangleType.Rectangle; AffectsRender makes a change redraw the element.
        /// </summary>
        [PublicAPI] public static readonly DependencyProperty RectangleTypeProperty =
            DependencyProperty.Register("RectangleType",
                typeof(RectangleType),
                typeof(Rectangle),
                new FrameworkPropertyMetadata(
                    RectangleType.Rectangle,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        [PublicAPI]
        public RectangleType RectangleType
        {
            get => (RectangleType) GetValue(RectangleTypeProperty);
            set => SetValue(RectangleTypeProperty, value);
        }

        #endregion RectangleType Property

        #region BorderStrategy Property

        /// <summary>
        /// Defaults to Half. Only Inner is tested in this class: it strips the pen in GetDrawPrm
        /// and adds the frame in DrawGraphics, while every other value leaves the pen in the
        /// parameters.
        /// </summary>
        [PublicAPI] public static readonly DependencyProperty BorderStrategyProperty =
            DependencyProperty.Register("BorderStrategy",
                typeof(BorderStrategy),
                typeof(Rectangle),
                new FrameworkPropertyMetadata(
                    BorderStrategy.Half,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        [PublicAPI]
        public BorderStrategy BorderStrategy
        {
            get => (BorderStrategy) GetValue(BorderStrategyProperty);
            set => SetValue(BorderStrategyProperty, value);
        }

        #endregion BorderStrategy Property

        /// <summary>
        /// Starts from the base parameters and, for Inner, clears the pen, so any caller working
        /// from these parameters sees no outline.
        /// </summary>
        protected override DrawPrm GetDrawPrm()
        {
            var prm = base.GetDrawPrm();

            if (BorderStrategy == BorderStrategy.Inner)
            {
                prm.UnUsePen();
            }

            return prm;
        }

        /// <summary>
        /// Uses the element's in-window source rectangle with the same parameters that drawing
        /// uses, so the computed area matches what is drawn.
        /// </summary>
        protected override Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            return GetDstRect.FGLGetDstRect(GetInWindowSrcRect(), prm);
        }

        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext)
        {
            var inWindowSrcRect = GetInWindowSrcRect();
            var prmForOrigin = PropertiesParser.Parse(this, ColorBits);

            // 这里获取到的Matrix，坐标是相对于当前图元自身的坐标；
            // 比如Radius==10，则其坐标是[(-6, -6), (10+6, 10+6)]，即[(-6, -6), (16, 16)]
            // 因为[(-3, -3), (3, 3)]是线宽偏移
            // 所以需要手动偏移一下，不然就算Matrix.Flag是SCALED_CENTER的，放大后也不在图元正中心
            var matrix = FGLMatrix.FGLGetMatrix(
                TRect.ConvertFrom(new Rect(0, 0, Width, Height)),
                prmForOrigin);

            // 获取当前Rect的中心点。当前位置绘制的坐标是中心点坐标
            matrix.Transform(new Point(0, 0)).Offset(inWindowSrcRect.Left, inWindowSrcRect.Top);

            // Draws the rectangle into dspBuf with the parameters from GetDrawPrm; for Inner these
            // carry no pen.
            DrawRect.FGLDrawRect(inWindowSrcRect, prm, dspBuf);

            // The frame stands in for the stripped pen. Without the UnUsePen step in GetDrawPrm,
            // the outline would be drawn twice, once by FGLDrawRect and once here.
            if (BorderStrategy == BorderStrategy.Inner)
            {
                DrawRect.FGLDrawFrame(inWindowSrcRect,
                    ShapeDashStyle.GetLineWidth(this), ShapeDashStyle.GetLineColor(this),
                    ColorBits, dspBuf);
            }
        }

        /// <summary>
        ///     Participates in rendering operations that are directed by the layout system.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // A shape with neither fill nor outline has nothing to draw, so the base rendering is
            // skipped entirely.
            if (!UseFill && !IsLineUsed)
            {
                return;
            }

            base.OnRender(drawingContext);
        }

        /// <summary>
        ///     获取位置
        /// </summary>
        [PublicAPI]
        public Rect GetBounds(Rect bounds)
        {
            // Goes through GetDrawPrm rather than the raw parsed parameters, so for Inner the
            // bounds are computed without a pen.
            var prm = GetDrawPrm();

            return GetDstRect.FGLGetDstRect(bounds, prm);
        }
    }
}
