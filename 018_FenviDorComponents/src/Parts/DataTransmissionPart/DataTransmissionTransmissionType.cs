/*
 * Whether a data transmission runs once or repeats periodically.
 */
namespace FenviDor.Components.Parts.DataTransmissionPart
{
    public enum DataTransmissionTransmissionType
    {
        OneTime,
        Period
    }
}
