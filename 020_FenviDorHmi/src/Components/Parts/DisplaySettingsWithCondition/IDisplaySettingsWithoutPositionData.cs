/*
 * Holds display settings apart from position: whether output settings apply, the output settings
 * themselves, and condition control.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    ///     表示不包含位置设定的接口。
    /// </summary>
    public interface IDisplaySettingsWithoutPositionData
    {
        bool CanOutputSettings { get; }

        IOutputSettingsData OutputSettings
        {
            get;
        }

        IConditionControlData ConditionControl
        {
            get;
        }
    }
}
