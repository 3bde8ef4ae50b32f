namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    ///     Draws open or close popupWindow.
    /// </summary>
    public class PopupWindow : RectangleArrangeAndMeasureBase
    {
    }
}
