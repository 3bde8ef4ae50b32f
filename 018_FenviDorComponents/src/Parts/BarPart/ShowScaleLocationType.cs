/*
 * The side, left or right, on which a bar's scale is shown.
 */
namespace FenviDor.Components.Parts.BarPart
{
    public enum ShowScaleLocationType
    {
        Left,
        Right
    }
}
