/*
 * Flow direction for static text, either left-to-right or right-to-left.
 */
namespace FenviDor.Components.Graphicses
{
    public enum StaticTextDirectionType
    {
        LeftToRight,
        RightToLeft
    }
}
