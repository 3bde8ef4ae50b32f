/*
 * Vertical tag alignment: Top is 0, the default, then Center and Bottom.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum TagVerticalAlignmentType
    {
        Top,

        Center,

        Bottom
    }
}
