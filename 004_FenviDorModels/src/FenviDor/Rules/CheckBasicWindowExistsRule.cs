/*
 * A CSLA business rule that reports an error when the Guid in its primary property does not name
 * an existing Basic window in the target's project. It adds no error when the Guid is empty, when
 * the target is not IReferencable, or when the target has no ProjectContext.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;
using FenviDor.Reference;

namespace FenviDor.Rules
{
    public class CheckBasicWindowExistsRule : CommonBusinessRule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="primaryProperty"></param>
        public CheckBasicWindowExistsRule([NotNull] IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new ArgumentNullException("primaryProperty");
            }

            // Adding the primary property to InputProperties puts its value in
            // context.InputPropertyValues, which Execute reads.
            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo> { primaryProperty };
            }
            else
            {
                InputProperties.Add(primaryProperty);
            }
        }

        /// <summary>
        /// 独自のビジネスルールを作成した際の基本のルールをオーバーライドして
        /// BrokenRulesプロパティに問題を追加します。
        /// </summary>
        /// <param name="context">Context object provided based on <see cref="RuleContext"/></param>
        protected override void Execute(RuleContext context)
        {
            // The cast assumes the primary property holds a Guid.
            var guid = (Guid)context.InputPropertyValues[PrimaryProperty];

            if (guid.IsEmpty())
            {
                return;
            }

            var target = context.Target as IReferencable;

            if (target == null)
            {
                return;
            }

            if (target.ProjectContext == null)
            {
                return;
            }

            if (!target.ProjectContext.Services.WindowService.WindowManager.Exists(WindowType.Basic, guid))
            {
                context.AddErrorResult(GetMessage());
            }
        }
    }
}
