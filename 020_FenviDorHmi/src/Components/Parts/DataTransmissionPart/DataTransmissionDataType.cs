/*
 * Word is 0 and Bit is 1; Word is the default.
 */
namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    ///     表示数据传送组件的数据类型的枚举。
    /// </summary>
    public enum DataTransmissionDataType
    {
        Word = 0,
        Bit = 1
    }
}
