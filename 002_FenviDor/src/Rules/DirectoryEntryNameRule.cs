/*
 * CSLA business rule that accepts a string property only when
 * FileUtility.IsValidDirectoryEntryName approves it. Otherwise it adds an error result carrying
 * the fixed or delegate-supplied message.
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
    public class DirectoryEntryNameRule : CommonBusinessRule
    {
        public DirectoryEntryNameRule(IPropertyInfo primaryProperty)
            : base(primaryProperty)
        {
            // Listing the primary property as input makes CSLA supply its value in
            // InputPropertyValues for Execute; the message constructors chain here, so this holds
            // for them too.
            InputProperties = new List<IPropertyInfo>() { primaryProperty };
        }

        public DirectoryEntryNameRule(IPropertyInfo primaryProperty, string message)
            : this(primaryProperty)
        {
            MessageText = message;
        }

        public DirectoryEntryNameRule(IPropertyInfo primaryProperty, Func<string> messageDelegate) 
            : this(primaryProperty)
        {
            MessageDelegate = messageDelegate;
        }

        protected override void Execute(RuleContext context)
        {
            // A non-string value throws InvalidCastException; null is passed on to FileUtility.
            string value = (string)context.InputPropertyValues[PrimaryProperty];
            if (!FileUtility.IsValidDirectoryEntryName(value))
            {
                context.AddErrorResult(GetMessage());
            }
        }
    }
}
