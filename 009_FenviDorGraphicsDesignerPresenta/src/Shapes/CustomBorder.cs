namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    using System.Windows;
    using System.Windows.Media;

    using FenviDor.GraphicsDesigner.Presentation.Media;
    using FenviDor.GraphicsDesigner.Presentation.Win32;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

    /// <summary>
    /// CustomBorder
    /// </summary>
    public class CustomBorder : GraphicsBase
    {
        /// <summary>
        /// Calculates the graphic DST rect.
        /// </summary>
        /// <param name="prm">The PRM.</param>
        /// <returns></returns>
        protected override Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            // Starts from the same in-window source rectangle that DrawGraphics frames, so the
            // reported destination area and the drawn outline agree.
            return GetDstRect.FGLGetDstRect(this.GetInWindowSrcRect(), prm);
        }

        /// <summary>
        /// Draws the graphics.
        /// </summary>
        /// <param name="prm">The PRM.</param>
        /// <param name="dspBuf">The DSP buf.</param>
        /// <param name="drawingContext">The drawing context.</param>
        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext)
        {
            // Only the outline is drawn, into dspBuf at ColorBits depth and not through
            // drawingContext. Width and colour come from the ShapeDashStyle attached values.
            DrawRect.FGLDrawFrame(
                this.GetInWindowSrcRect(),
                ShapeDashStyle.GetLineWidth(this),
                ShapeDashStyle.GetLineColor(this),
                this.ColorBits,
                dspBuf);
        }
    }
}
