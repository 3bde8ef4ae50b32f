/*
 * Validates a display settings part that carries a condition. First, every address the part uses
 * is checked through DisplayConditionAddressProvider; then, only when the part is shown under a
 * condition, the condition settings themselves are checked. All findings go to the rule context as
 * errors tied to a location under the ConditionControl frame, so one call can report several
 * problems.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition
{
    using System;
    using System.Linq;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.ConditionControl;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Common.ConditionControl;
    using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;

    public class DisplaySettingsWithConditionChecker
    {
        private readonly IDisplaySettingsWithConditionModel _model;

        public DisplaySettingsWithConditionChecker([NotNull] IDisplaySettingsWithConditionModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            DisplayConditionAddressProvider provider = new DisplayConditionAddressProvider(_model);
            // Each search result pairs an address with the location where it was found, so an
            // address error points at the exact field.
            foreach (var addressSearchResult in provider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }
            var conditionControlModel = _model.Settings.ConditionControl;
            // With any other effective type, the condition fields are not examined, even if their
            // flags are still set.
            if (conditionControlModel.EffectiveType == EffectiveType.Condition)
            {
                // Condition mode with no kind of control selected is reported once at the
                // ConditionControl frame. The checks below still run, and they find nothing
                // because each is guarded by its own flag.
                if (!conditionControlModel.EffectiveCondition.IsLogicControl && !conditionControlModel.EffectiveCondition.IsUserLevel && !conditionControlModel.EffectiveCondition.IsUserPermission)
                {
                    ruleContext.AddErrorResult(DisplaySettingChecker.GetAtLeastOneContorlConditionError(), parentLocation.AppendNew(DisplaySettingsWithoutPositionLocationTable.ConditionControl));
                }
                if (conditionControlModel.EffectiveCondition.IsUserLevel)
                {
                    int? nullable = conditionControlModel.EffectiveCondition.UserLevelCondition.MinLevel;
                    // An unset level is reported as not selected. A set level must also be known
                    // to the project's UserLevelService, otherwise it is reported as missing.
                    if (!nullable.HasValue)
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:UserLevel_SelectUserLevel}"), parentLocation.AppendNew(DisplaySettingsWithoutPositionLocationTable.ConditionControl).AppendNew(ConditionControlLocationTable.UserLevelCondition));
                    }
                    else if (!ruleContext.Services.UserLevelService.Exists(nullable.Value))
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:UserLevel_LevelNotExsit}"), parentLocation.AppendNew(DisplaySettingsWithoutPositionLocationTable.ConditionControl).AppendNew(ConditionControlLocationTable.UserLevelCondition));
                    }
                }
                // Permissions follow the same two-step rule: first unset, then unknown to
                // UserPermissionService.
                if (conditionControlModel.EffectiveCondition.IsUserPermission)
                {
                    int? permissionId = conditionControlModel.EffectiveCondition.UserPermissionCondition.PermissionId;
                    if (!permissionId.HasValue)
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:UserPermission_SelectUserPermission}"), parentLocation.AppendNew(DisplaySettingsWithoutPositionLocationTable.ConditionControl).AppendNew(ConditionControlLocationTable.UserPermissionCondition));
                    }
                    else if (!ruleContext.Services.UserPermissionService.Exists(permissionId.Value))
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:UserPermission_PermissionNotExsit}"), parentLocation.AppendNew(DisplaySettingsWithoutPositionLocationTable.ConditionControl).AppendNew(ConditionControlLocationTable.UserPermissionCondition));
                    }
                }
                // Logic control needs at least one condition item. For example, IsLogicControl and
                // IsUserLevel both set, with MinLevel null and no items, yields two errors, one
                // under each sub-frame.
                if (conditionControlModel.EffectiveCondition.IsLogicControl && !conditionControlModel.EffectiveCondition.LogicControlCondition.LogicConditionItems.Any<ILogicConditionItemData>())
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:ConditionControl_AtLeastOneCondition}"), parentLocation.AppendNew(DisplaySettingsWithoutPositionLocationTable.ConditionControl).AppendNew(ConditionControlLocationTable.LogicCondition));
                }
            }
        }
    }
}
