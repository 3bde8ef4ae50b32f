/*
 * CSLA business rule that accepts a string property only when FileUtility.IsValidPath approves it
 * and the path is rooted. Otherwise it adds an error result with the configured message.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;

using Torvoto.Annotations;

namespace FenviDor.Rules
{
    public class DirectoryRule : CommonBusinessRule
    {
        public DirectoryRule(IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            // Makes CSLA pass the property's value in InputPropertyValues; every constructor
            // reaches this through chaining.
            InputProperties = new List<IPropertyInfo>() { primaryProperty };
        }

        public DirectoryRule(IPropertyInfo primaryProperty, string message)
            : this(primaryProperty)
        {
            MessageText = message;
        }

        public DirectoryRule(IPropertyInfo primaryProperty, Func<string> messageDelegate)
            : this(primaryProperty)
        {
            MessageDelegate = messageDelegate;
        }

        protected override void Execute(RuleContext context)
        {
            string value = (string)context.InputPropertyValues[PrimaryProperty];
            // Both tests must pass: a rooted path such as C:\data is accepted if valid, while a
            // relative path such as data\logs fails even when FileUtility accepts it.
            if (!FileUtility.IsValidPath(value) || !Path.IsPathRooted(value))
            {
                context.AddErrorResult(GetMessage());
            }
        }
    }
}
