/*
 * Horizontal tag alignment: Left is 0, the default, then Center and Right.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum TagHorizontalAlignmentType
    {
        Left,

        Center,

        Right
    }
}
