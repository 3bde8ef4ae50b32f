/*
 * Validation rule for visibility settings. When the target's visibility type is Condition, at
 * least one of the logic, user-level or user-permission conditions must be selected; otherwise an
 * error is put on the primary property. Targets that do not implement the visibility-setting
 * interface are skipped without a result.
 */
using System;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Rules
{
    internal sealed class ConditionVisibilityRule : CommonBusinessRule
    {
        #region Constructors

        public ConditionVisibilityRule([NotNull] IPropertyInfo visibilityTypeProperty)
        {
            // The given property becomes the primary property, so the rule runs when that property
            // changes and its error is attached there.
            PrimaryProperty = visibilityTypeProperty ?? throw new ArgumentNullException(nameof(VisibilityType));
        }

        #endregion Constructors

        #region Methods

        protected override void Execute(RuleContext context)
        {
            base.Execute(context);
            var model = context.Target as IVisiblitySettingModel;
            if (model == null)
            {
                return;
            }

            // Example: Condition with all three flags false gives the error. Any other type, or
            // Condition with any single flag set, passes.
            if (model.VisibilityType==VisibilityType.Condition
                &&!model.VisibilityInfo.IsControlLogic
                &&!model.VisibilityInfo.IsControlUserLevel
                &&!model.VisibilityInfo.IsControlUserPermission
                )
            {
                context.AddErrorResult(PrimaryProperty, StringParser.Parse("${res:请至少选择一种控制条件。}"));
            }
        }

        #endregion Methods
    }
}
