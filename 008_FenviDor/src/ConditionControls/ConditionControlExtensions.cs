/*
 * Two extension methods compile display settings into CondCtrl conditions by handing the five
 * service objects, unchanged, to ConditionControlBuilder. The visibility path compiles
 * VisibilityInfo, and the permission path compiles ConditionControl.EffectiveCondition.
 */
using CondBuilderHub;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;

namespace ConditionControls
{
    internal static class ConditionControlExtensions
    {
        /// <summary>
        /// A null result marks the Always case. The service arguments are only forwarded and never
        /// read here.
        /// </summary>
        public static CondCtrl GetVisibilityCondition(this DisplaySettingModel a, object dataSource, object projectService, object addressLabels, object tagLibrary, object sessionCache)
        {
            // Only a non-Always visibility type gets a compiled visibility condition; Always
            // yields null.
            if (a.VisibilityType != VisibilityType.Always)
            {
                return ConditionControlBuilder.BuildVisibilityCondition(a.VisibilityInfo, dataSource, projectService, addressLabels, tagLibrary, sessionCache);
            }
            return null;
        }
        /// <summary>
        /// Here both the type tested and the data compiled come from the nested ConditionControl
        /// object, not from c itself.
        /// </summary>
        public static CondCtrl BuildEffectiveCondition(this DisplaySettingsWithoutPositionData c, object dataSource, object projectService, object addressLabels, object tagLibrary, object sessionCache)
        {
            // With the effective type Always no permission condition is compiled and null is
            // returned.
            if (c.ConditionControl.EffectiveType != EffectiveType.Always)
            {
                return ConditionControlBuilder.BuildPermissionCondition(c.ConditionControl.EffectiveCondition, dataSource, projectService, addressLabels, tagLibrary, sessionCache);
            }
            return null;
        }
    }
}
