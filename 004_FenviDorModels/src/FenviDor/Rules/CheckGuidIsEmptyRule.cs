/*
 * A CSLA business rule that reports an error when its primary property holds a Guid that IsEmpty
 * reports as empty. The message text comes from the base rule's GetMessage.
 */
using System;
using System.Collections.Generic;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;

namespace FenviDor.Rules
{
    public class CheckGuidIsEmptyRule : CommonBusinessRule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="primaryProperty"></param>
        public CheckGuidIsEmptyRule([NotNull] IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new ArgumentNullException("primaryProperty");
            }

            // Registering the primary property as an input puts its value in InputPropertyValues
            // for Execute.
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
            // The cast assumes a Guid-typed property. Unlike CheckBasicWindowExistsRule, no target
            // or project context is consulted.
            var guid = (Guid)context.InputPropertyValues[PrimaryProperty];

            if (guid.IsEmpty())
            {
                context.AddErrorResult(GetMessage());
            }
        }
    }
}
