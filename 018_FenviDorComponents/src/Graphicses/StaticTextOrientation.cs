/*
 * Static text layout, either horizontal left-to-right or vertical top-to-bottom.
 */
namespace FenviDor.Components.Graphicses
{
    public enum StaticTextOrientation
    {
        LeftToRight,
        TopToBottom
    }
}
