/*
 * CSLA business rule that accepts a string property only when FileUtility.IsValidPath approves it.
 * Otherwise it adds an error result with the configured text or delegate message.
 */
using System;
using System.Collections.Generic;

using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;

using Torvoto.Annotations;

namespace FenviDor.Rules
{
    public class PathRule : CommonBusinessRule
    {
        /// <summary>
        /// 文件路径规则
        /// </summary>
        /// <param name="primaryProperty"></param>
        public PathRule(IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            // Makes CSLA pass the property's value in InputPropertyValues; the other constructors
            // chain here.
            InputProperties = new List<IPropertyInfo>() { primaryProperty };
        }

        public PathRule(IPropertyInfo primaryProperty, string message)
            : this(primaryProperty)
        {
            MessageText = message;
        }

        public PathRule(IPropertyInfo primaryProperty, Func<string> messageDelegate)
            : this(primaryProperty)
        {
            MessageDelegate = messageDelegate;
        }

        protected override void Execute(RuleContext context)
        {
            string value = (string)context.InputPropertyValues[PrimaryProperty];
            // Unlike DirectoryRule, a relative path passes as long as FileUtility accepts it.
            if (!FileUtility.IsValidPath(value))
            {
                context.AddErrorResult(GetMessage());
            }
        }
    }
}
