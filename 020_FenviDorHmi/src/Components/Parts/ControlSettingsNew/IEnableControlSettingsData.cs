namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    ///     表示组件可操作性控制设定的接口。
    /// </summary>
    public interface IEnableControlSettingsData
    {
        /// <summary>
        /// 获取条件控制。
        /// </summary>
        IConditionControlData ConditionControl { get; }
    }
}
