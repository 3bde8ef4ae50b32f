/*
 * Builds a component's enable condition from its control settings, returning null when the
 * effective type is None and otherwise passing the effective condition and four binding objects to
 * ComponentFactory.
 */
using ConditionHelpers;
using ConditionModels;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;

namespace ConditionBinding
{
    /// <summary>
    /// コンポーネント共通の有効設定の条件を解決する
    /// </summary>
    internal static class ConditionResolver
    {
        /// <summary>
        /// 有効条件が設定されていれば、その条件を作成する
        /// </summary>
        public static ConditionResult ResolveConditionValue(this object controlData, object first, object second, object third, object fourth)
        {
            // The cast throws if controlData is not EnableControlSettingsData.
            var conditionControl = ((EnableControlSettingsData)controlData).ConditionControl;
            if (conditionControl.EffectiveType != EffectiveType.None)
            {
                return ComponentFactory.Create(conditionControl.EffectiveCondition, first, second, third, fourth);
            }
            return null;
        }
    }
}
