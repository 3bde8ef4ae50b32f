/*
 * Turns display settings into pre-build conditional-control structures. Each method casts its
 * untyped argument to the expected model and returns null when the model's type is Always, so
 * nothing is emitted for that case. Otherwise the matching condition data and the five service
 * objects are handed unchanged to ConditionBuilder.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using App.Visibility;

namespace ConditionControlBuild
{
    internal static class ConditionControlBuilder
    {
        /// <summary>
        /// <see cref="DisplaySettingModel"/>の拡張メソッドです。ビルド前用の条件付き制御に変換します。
        /// </summary>
        /// <param name="obj">変換する<see cref="DisplaySettingModel"/></param>
        /// <param name="tempStore"></param>
        /// <param name="projectBuilder"></param>
        /// <param name="addressLabelService"></param>
        /// <param name="signalIdContainerCreator"></param>
        /// <param name="tagLibraryUpdater"></param>
        /// <returns>ビルド前用の条件付き制御構造体</returns>
        public static CondCtrl BuildIfVisible(this object obj, object tempStore, object projectBuilder, object addressLabelService, object signalIdContainerCreator, object tagLibraryUpdater)
        {
            // A null or differently typed obj throws here or on the next line, before any
            // condition is built.
            var setting = (DisplaySettingModel)obj;
            if (setting.VisibilityType == VisibilityType.Always)
            {
                // Null means no visibility condition is attached, so callers must accept a null
                // CondCtrl.
                return null;
            }
            else
            {
                // Any other visibility type builds its condition from VisibilityInfo.
                return ConditionBuilder.BuildVisibilityCondition(setting.VisibilityInfo, tempStore, projectBuilder, addressLabelService, signalIdContainerCreator, tagLibraryUpdater);
            }
        }
        /// <summary>
        /// <see cref="DisplaySettingsWithoutPositionData"/>の拡張メソッドです。ビルド前用の条件付き制御に変換します。
        /// </summary>
        /// <param name="obj">変換する<see cref="DisplaySettingsWithoutPositionData"/></param>
        /// <param name="tempStore"></param>
        /// <param name="projectBuilder"></param>
        /// <param name="addressLabelService"></param>
        /// <param name="signalIdContainerCreator"></param>
        /// <param name="tagLibraryUpdater"></param>
        /// <returns></returns>
        public static CondCtrl BuildEffectiveCondition(this object obj, object tempStore, object projectBuilder, object addressLabelService, object signalIdContainerCreator, object tagLibraryUpdater)
        {
            // The same cast rule applies. Only the nested ConditionControl is used, not the rest
            // of the settings.
            var conditionControl = ((DisplaySettingsWithoutPositionData)obj).ConditionControl;
            if (conditionControl.EffectiveType == EffectiveType.Always)
            {
                // Null means the element carries no effective condition, and this result goes
                // straight into a graph's _dsp field.
                return null;
            }
            else
            {
                // Any other effective type builds its condition from EffectiveCondition.
                return ConditionBuilder.BuildEffectiveCondition(conditionControl.EffectiveCondition, tempStore, projectBuilder, addressLabelService, signalIdContainerCreator, tagLibraryUpdater);
            }
        }
    }
}
