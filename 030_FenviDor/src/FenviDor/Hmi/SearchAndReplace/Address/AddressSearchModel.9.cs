/*
 * Defines two validation rules for the address search model that apply only when the search covers
 * a range of addresses. The first runs a wrapped inner rule only in range mode, passing it a
 * context chained to its own. The second checks that the upper address is not below the lower one.
 * It compares main addresses first and looks at sub-addresses only when the main addresses are
 * equal.
 */
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Data;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Services;
using System;
using System.Windows;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    /// <summary>
    /// Search information for address.
    /// </summary>
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        /// <summary>
        /// Runs the inner rule only while ByRange is true.
        /// </summary>
        private partial class AddressRangeRule : PropertyRule
        {
            /// <summary>
            /// Executes the business rule.
            /// </summary>
            /// <param name="context">The context.</param>
            protected override void Execute(RuleContext context)
            {
                // Outside range mode the inner rule is skipped entirely, so it can add no results.
                if (((AddressSearchModel)context.Target).ByRange)
                {
                    // The inner rule runs with a context chained from this rule's context rather
                    // than with the outer context itself.
                    var subContext = context.GetChainedContext(_innerRule);
                    _innerRule.Execute(subContext);
                }
            }
        }

        /// <summary>
        /// Validates that the end address is not less than the start address.
        /// </summary>
        private class AddressRangeOrderRule : CommonBusinessRule
        {
            /// <summary>
            /// Executes this business rule.
            /// </summary>
            /// <param name="context">Rule execution context.</param>
            protected override void Execute(RuleContext context)
            {
                var popType = (AddressSearchModel)context.Target;

                // With no register there is nothing to compare, and the HasSubAddr check below
                // would dereference null.
                if (popType.Register == null)
                    return;
                if (!popType.ByRange)
                    return;

                var subAddressCountFromUpperToLower = 0L;
                var applyToSubAddress = false;

                // Sub-addresses count only for CTU addresses that use a word register as bits or
                // whose register has sub-addresses. Otherwise the sub difference stays 0, so equal
                // main addresses pass.
                if (popType.AddressType == AddressType.CTU)
                {
                    if (popType.UseWordRegisterAsBit)
                        applyToSubAddress = true;
                    else if (popType.Register.HasSubAddr)
                        applyToSubAddress = true;
                }

                if (applyToSubAddress)
                {
                    subAddressCountFromUpperToLower = popType.SubAddressOfUpper - (int)popType.SubAddressOfLower;
                }

                // Example: lower 100 and upper 99 give -1, which is an error.
                var mainAddressCountFromUpperToLower = (popType.MainAddressOfUpper - (int)popType.MainAddressOfLower);

                if (mainAddressCountFromUpperToLower < 0)
                {
                    context.AddErrorResult(Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                    // Returning here keeps the rule to a single error.
                    return;
                }

                // Example: both main addresses are 100, lower sub 5 and upper sub 3 give -2, an
                // error. An upper sub of 7 passes.
                if (mainAddressCountFromUpperToLower == 0)
                {
                    if (subAddressCountFromUpperToLower < 0)
                        context.AddErrorResult(Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                }
            }
        }
    }
}
