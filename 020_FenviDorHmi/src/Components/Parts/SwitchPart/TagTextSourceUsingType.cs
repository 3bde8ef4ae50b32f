/*
 * Tag text source, with the same names and order as SwitchChangeTextSourceUsingType; TextLib is 0.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public enum TagTextSourceUsingType
    {
        TextLib,

        Tag,

        None
    }
}
