namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    ///     表示输出控制的接口。
    /// </summary>
    public interface IOutputSettingsData
    {
        /// <summary>
        ///     获取一个值，该值表示是否使用输出控制。
        /// </summary>
        bool UseOutput
        {
            get;
        }

        /// <summary>
        ///     获取输出地址的使用用途。
        /// </summary>
        IOutputSettingsUsageData Usage
        {
            get;
        }
    }
}
