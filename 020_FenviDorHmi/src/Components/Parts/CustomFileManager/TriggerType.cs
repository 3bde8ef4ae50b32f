/*
 * Three trigger types; OnOff is zero and so is the default.
 */
namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     表示历史数据文件管理器触发类型的枚举。
    /// </summary>
    public enum TriggerType
    {
        OnOff = 0,
        OffOn = 1,
        TwoWay = 2
    }
}
