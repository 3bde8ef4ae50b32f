namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    ///     表示条件控制中登录级别控制的设定接口。
    /// </summary>
    public interface IUserLevelConditionData
    {
        /// <summary>
        ///     获取最小的控制级别。
        /// </summary>
        int? MinLevel { get; }
    }
}
