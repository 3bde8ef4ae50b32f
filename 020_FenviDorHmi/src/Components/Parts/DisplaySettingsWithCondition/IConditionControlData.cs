/*
 * Pairs an effective type with effective condition data that holds level, permission and logic
 * checks.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    using FenviDor.Hmi.ConditionControl;

    /// <summary>
    ///     表示条件控制设定的接口。
    /// </summary>
    public interface IConditionControlData
    {
        EffectiveType EffectiveType { get; }

        IEffectiveConditionData EffectiveCondition { get; }
    }
}
