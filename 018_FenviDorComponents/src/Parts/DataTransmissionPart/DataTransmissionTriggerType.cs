/*
 * What starts a data transmission: a condition, a window opening, or a window closing.
 */
namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public enum DataTransmissionTriggerType
    {
        ByCondition,
        WindowOpen,
        WindowClose
    }
}
