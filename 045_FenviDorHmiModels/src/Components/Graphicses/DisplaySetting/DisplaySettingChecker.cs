/*
 * Validates a display setting against a rule context. Every address the display setting exposes is
 * checked first, each at its own location. When visibility is condition-based, at least one of
 * logic, user-level or user-permission control must also be enabled, and the visibility info
 * itself is checked under the GraphicsVisibilityCondition frame. Problems are recorded on the rule
 * context rather than thrown.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting
{
    public class DisplaySettingChecker : IChecker
    {
        private readonly IDisplaySettingModel _model;

        public DisplaySettingChecker([NotNull] IDisplaySettingModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            var addressProvider = new DisplaySettingAddressProvider(_model);
            // Uses the base overload that pairs each address with its location under
            // parentLocation; for a model whose visibility is not Condition this yields nothing.
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                result.Address.Check(ruleContext, result.Location);
            }

            if (_model.VisibilityType == VisibilityType.Condition)
            {
                // All three flags false means no control condition was chosen. The error is placed
                // under ConditionOfDisplay, and checking still goes on to the visibility checker.
                if(!_model.VisibilityInfo.IsControlLogic&&
                   !_model.VisibilityInfo.IsControlUserLevel&&
                   !_model.VisibilityInfo.IsControlUserPermission)
                       ruleContext.AddErrorResult(GetAtLeastOneContorlConditionError(),
                    parentLocation.AppendNew(DisplaySettingLocationTable.ConditionOfDisplay));
                var checker = new GraphiceVisibibiltyConditionCheker(_model.VisibilityInfo);
                checker.Check(ruleContext,parentLocation.AppendNew(DisplaySettingLocationTable.GraphicsVisibilityCondition));
            }
        }

        /// <summary>
        /// Public and static so other code can show the same message; the text comes from
        /// StringParser.Parse over a resource token.
        /// </summary>
        public static string GetAtLeastOneContorlConditionError()
        {
            return StringParser.Parse("${res:请至少选择一种控制条件。}");
        }

    }
}
