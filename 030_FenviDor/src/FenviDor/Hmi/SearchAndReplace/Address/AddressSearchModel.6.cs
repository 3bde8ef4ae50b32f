/*
 * Validation rules for an address search model. The chained rule runs its inner rule only when the
 * search is by range. The order rule rejects a range whose upper end comes before its lower end.
 */
using System;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Services;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        private partial class ChainedAddressRangeRule : PropertyRule
        {
            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel) context.Target;
                if (target.ByRange)
                {
                    // The chained context lets the inner rule report its results through this
                    // rule's context.
                    var chainedContext = context.GetChainedContext(InnerRule);
                    InnerRule.Execute(chainedContext);
                }
            }
        }

        private class AddressRangeOrderRule : CommonBusinessRule
        {
            /// <summary>
            /// Implements the business rule logic.
            /// </summary>
            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel) context.Target;
                // With no register selected, the order cannot be judged, so no error is added.
                if (target.Register == null)
                    return;
                if (!target.ByRange)
                    return;

                long v1 = target.MainAddressOfUpper - (int) target.MainAddressOfLower;
                // Sub-addresses count only for word addresses that are used as bits or whose
                // register has sub-addresses.
                bool subAddressEnabled = target.AddressType == AddressType.Word &&
                                         (target.UseWordRegisterAsBit || target.Register.HasSubAddr);
                long v2 = target.SubAddressOfUpper - (int) target.SubAddressOfLower;

                // Main addresses decide first: upper 12 and lower 10 is valid. When both are 10,
                // the sub-addresses decide if enabled: upper sub 3 and lower sub 5 gives v2 = -2,
                // which is invalid.
                bool valid = v1 > 0
                             || (v1 == 0 && (!subAddressEnabled || v2 >= 0));

                if (!valid)
                {
                    context.AddErrorResult(Fs.StringParser.Parse(
                        "${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                }
            }
        }
    }
}
