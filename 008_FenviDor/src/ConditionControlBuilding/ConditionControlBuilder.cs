/*
 * Extension that turns an enable-control settings object into the condition-control build
 * structure for a part, or null when the part's condition is always effective. The settings
 * argument is cast to EnableControlSettingsData, and the other five arguments are passed unchanged
 * to the hub's permission-condition builder.
 */
using SharpDevelop=ICSharpCode.SharpDevelop;
using Core = ICSharpCode.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;

namespace ConditionControlBuilding
{
    internal static class ConditionControlBuilder
    {

        /// <summary>
        /// 条件制御をビルドしたものを取得する
        /// </summary>
        /// <param name="settings">有効制御設定のインスタンス</param>
        /// <returns></returns>
        public static CondCtrl BuildConditionControl(this object settings, object baseData, object styles, object texts, object variables, object effect)
        {
            // An Always effective type means the part is never condition-controlled, so no condition
            // structure is built.
            if (((EnableControlSettingsData)settings).ConditionControl.EffectiveType != FenviDor.Hmi.ConditionControl.EffectiveType.Always)
            {
                // Only EffectiveCondition is taken from the settings, so no other settings field
                // affects the built condition.
                return CondBuilderHub.ConditionControlBuilder.BuildPermissionCondition(((EnableControlSettingsData)settings).ConditionControl.EffectiveCondition, baseData, styles, texts, variables, effect);
            }
            return null;
        }

    }
}
