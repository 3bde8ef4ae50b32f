/*
 * Time unit for data block sampling, either milliseconds or seconds.
 */
namespace FenviDor.Components.Parts.DataBlockPart
{
    public enum DataBlockSampleUnitType
    {
        Millisecond,
        Second
    }
}
