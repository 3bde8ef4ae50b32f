/*
 * A CSLA rule that marks an AddressInfo property as an error when the address has no abbreviation,
 * but only while every one of a set of bool properties is true.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Models.Rules
{
    public sealed class CheckAddressValidRule : CommonBusinessRule
    {
        private readonly IEnumerable<IPropertyInfo> _effectiveProperties;

        public CheckAddressValidRule([NotNull] IPropertyInfo primaryProperty, [NotNull] IEnumerable<IPropertyInfo> effectiveProperties) : base(primaryProperty)
        {
            if (primaryProperty == null)
            {
                throw new ArgumentNullException("primaryProperty");
            }

            if (InputProperties == null)
            {
                InputProperties = new List<IPropertyInfo>();
            }

            // The sequence is materialized once so the same items are stored and also added to
            // InputProperties without enumerating it twice.
            var effectivePropertyArray = effectiveProperties as IPropertyInfo[] ?? effectiveProperties.ToArray();

            _effectiveProperties = effectivePropertyArray;

            // CSLA supplies InputPropertyValues only for input properties, so both the address and
            // each flag must be listed here for Execute to read them.
            InputProperties.Add(primaryProperty);
            InputProperties.AddRange(effectivePropertyArray);
        }

        protected override void Execute(RuleContext context)
        {
            var address = (AddressInfo)context.InputPropertyValues[PrimaryProperty];

            // Starts from true and ANDs in each flag, so one false flag switches the rule off, and
            // an empty list leaves it always on.
            var equalsWithBrotherCode = _effectiveProperties.Aggregate(true,
                (current, effectiveProperty) => current & (bool)context.InputPropertyValues[effectiveProperty]);

            if (!string.IsNullOrEmpty(address.Abbreviation))
            {
                return;
            }

            var message = StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");

            if (equalsWithBrotherCode)
            {
                context.AddErrorResult(message);
            }
        }
    }
}
