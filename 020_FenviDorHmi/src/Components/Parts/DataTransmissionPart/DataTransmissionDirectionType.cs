/*
 * OneWay is 0 and TwoWay is 1; OneWay is the default.
 */
namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    /// <summary>
    ///     表示数据传送组件的传送方向的枚举。
    /// </summary>
    public enum DataTransmissionDirectionType
    {
        OneWay = 0,
        TwoWay = 1
    }
}
