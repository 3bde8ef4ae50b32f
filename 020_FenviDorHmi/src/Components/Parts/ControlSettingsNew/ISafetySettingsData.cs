namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    using FenviDor.Hmi.Components.Common.LocalizedTexts;

    /// <summary>
    ///     表示组件安全性设定的接口
    /// </summary>
    public interface ISafetySettingsData
    {
        /// <summary>
        ///   生成操作记录。
        /// </summary>
        bool IsRecordOperation { get; }

        /// <summary>
        /// 获取本地化文本（记录操作记录时使用的信息）。
        /// </summary>
        ILocalizedTextsData LocalizedTexts { get; }
    }
}
