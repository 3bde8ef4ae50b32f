/*
 * Validates a communication setting and reports problems to the rule context, each at a location
 * beneath the given parent. Nothing is checked when IsSameDisplaySetting is true. Otherwise each
 * address from CommunicationSettingAddressProvider checks itself. When the condition control's
 * effective type is Condition, the chosen condition kinds are then checked: at least one of logic
 * control, user level and user permission must be on. A chosen user level or permission must be
 * set and must exist in the rule context's services, and a logic condition needs at least one
 * item.
 */
#region

using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew
{
    public class CommunicationSettingChecker
    {
        private readonly ICommunicationSettingData _model;

        public CommunicationSettingChecker([NotNull] ICommunicationSettingData model)
        {
            _model = model ?? throw new System.ArgumentNullException(nameof (model));
        }

        /// <summary>
        /// Both arguments are required, but problems in the model are added as errors rather than
        /// thrown, so one pass can report several of them.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new System.ArgumentNullException(nameof (ruleContext));
            }

            if (parentLocation == null)
            {
                throw new System.ArgumentNullException(nameof (parentLocation));
            }

            if (_model.IsSameDisplaySetting)
            {
                return;
            }

            // Each search result carries its own location, so an address error points at the exact
            // spot under parentLocation.
            foreach (var addressSearchResult in new CommunicationSettingAddressProvider(_model).GetAddresses(
                parentLocation))
            {
                addressSearchResult.Address.Check(ruleContext, addressSearchResult.Location, false);
            }

            var conditionControl = _model.ConditionControl;

            if (conditionControl.EffectiveType == EffectiveType.Condition)
            {
                //条件类型

                if (!conditionControl.EffectiveCondition.IsLogicControl &&
                    !conditionControl.EffectiveCondition.IsUserLevel &&
                    !conditionControl.EffectiveCondition.IsUserPermission)
                {
                    // With no kind chosen, this error is placed on the condition control itself,
                    // and the checks below add nothing more because each depends on one of those
                    // flags.
                    ruleContext.AddErrorResult(GetAtLeastOneContorlConditionError(),
                        parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionControl));
                }

                if (conditionControl.EffectiveCondition.IsUserLevel)
                {
                    var level = conditionControl.EffectiveCondition.UserLevelCondition.MinLevel;

                    // A missing level and an unknown level are separate errors, and the existence
                    // check runs only when a value is present; for example, MinLevel 3 passes only
                    // if the user level service reports level 3 as existing.
                    if (!level.HasValue)
                    {
                        ruleContext.AddErrorResult("${res:UserLevel_SelectUserLevel}".Parse(),
                            parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionControl)
                                .AppendNew(ConditionControlLocationTable.UserLevelCondition));
                    }
                    else if (!ruleContext.Services.UserLevelService.Exists(level.Value))
                    {
                        ruleContext.AddErrorResult("${res:UserLevel_LevelNotExsit}".Parse(),
                            parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionControl)
                                .AppendNew(ConditionControlLocationTable.UserLevelCondition));
                    }
                }

                if (conditionControl.EffectiveCondition.IsUserPermission)
                {
                    var permissionId = conditionControl.EffectiveCondition.UserPermissionCondition.PermissionId;

                    if (!permissionId.HasValue)
                    {
                        ruleContext.AddErrorResult("${res:UserPermission_SelectUserPermission}".Parse(),
                            parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionControl)
                                .AppendNew(ConditionControlLocationTable.UserPermissionCondition));
                    }
                    else if (!ruleContext.Services.UserPermissionService.Exists(permissionId.Value))
                    {
                        ruleContext.AddErrorResult("${res:UserPermission_PermissionNotExsit}".Parse(),
                            parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionControl)
                                .AppendNew(ConditionControlLocationTable.UserPermissionCondition));
                    }
                }

                // A logic condition with an empty item list fails even though logic control is
                // selected, so the first check alone does not cover this case.
                if (conditionControl.EffectiveCondition.IsLogicControl &&
                    !conditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems.Any())
                {
                    ruleContext.AddErrorResult("${res:ConditionControl_AtLeastOneCondition}".Parse(),
                        parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionControl)
                            .AppendNew(ConditionControlLocationTable.LogicCondition));
                }
            }
        }

        /// <summary>
        /// Public and static, so it can be called without a checker instance; the resource key is
        /// parsed into the displayed text.
        /// </summary>
        public static string GetAtLeastOneContorlConditionError()
        {
            return "${res:请至少选择一种控制条件。}".Parse();
        }
    }
}
