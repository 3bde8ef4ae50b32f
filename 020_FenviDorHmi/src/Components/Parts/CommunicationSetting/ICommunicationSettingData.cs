namespace FenviDor.Hmi.Components.Parts.CommunicationSetting
{
    using Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    ///     与 PLC 通信设定公用信息的接口。
    /// </summary>
    public interface ICommunicationSettingData
    {
        /// <summary>
        /// 条件控制
        /// </summary>
        IConditionControlData ConditionControl { get; }

        /// <summary>
        ///  表示通信中止时的显示设定是否与通信异常时的设定一致。
        /// </summary>
        bool IsSameDisplaySetting
        {
            // When true, the interruption display follows the error display settings, so only one
            // set needs editing.
            get; set;
        }
    }
}
