/*
 * Validation rules for range searches in the address search model; both act only when ByRange is
 * set. ChainedPropertyRule forwards a property check to an inner rule through a chained context.
 * AddressRangeValidationRule reports an error when the lower address exceeds the upper one.
 */
using System;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace FenviDor.Hmi.SearchAndReplace.Address {
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel> {
        private partial class ChainedPropertyRule : PropertyRule {
            /// <summary>
            /// Runs <paramref name="innerRule"/> (in a context of its own inputs) when <paramref name="primaryProperty"/> is checked.
            /// </summary>
            public ChainedPropertyRule(Csla.Core.IPropertyInfo primaryProperty, IBusinessRule innerRule) : base(primaryProperty) {
                InnerRule = innerRule;
            }

            private IBusinessRule InnerRule { get; }

            protected override void Execute(RuleContext context) {
                var address = (AddressSearchModel)context.Target;
                // Outside range mode the inner rule is skipped entirely.
                if (!address.ByRange)
                    return;

                // The chained context gives the inner rule its own inputs rather than this rule's.
                var chainedContext = context.GetChainedContext(InnerRule);
                InnerRule.Execute(chainedContext);
            }
        }

        private class AddressRangeValidationRule : CommonBusinessRule {
            protected override void Execute(RuleContext context) {
                var address = (AddressSearchModel)context.Target;
                // Without a register there is nothing to compare, so no error is reported.
                if (address.Register == null)
                    return;
                if (!address.ByRange)
                    return;

                var size = address.MainAddressOfUpper - (int)address.MainAddressOfLower;
                // Sub-addresses count only for bit addresses that use a word register as bits or
                // whose register has sub-addresses.
                var hasSubAddr = address.AddressType == FenviDor.Hmi.Address.AddressType.Bit
                    && (address.UseWordRegisterAsBit || address.Register.HasSubAddr);
                var subSize = address.SubAddressOfUpper - (int)address.SubAddressOfLower;

                // Main 12..10 gives size -2, an error; main 5..5 with sub 4..2 gives subSize -2,
                // an error only when hasSubAddr.
                if (size < 0L || (hasSubAddr && size == 0L && subSize < 0L))
                    context.AddErrorResult(FenviDor.Services.Fs.StringParser.Parse(@"${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
            }
        }
    }
}
