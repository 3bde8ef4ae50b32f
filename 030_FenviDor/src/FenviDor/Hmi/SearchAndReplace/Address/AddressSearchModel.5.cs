/*
 * Validation rules for the address search model's range inputs. One rule runs a wrapped inner rule
 * only when the search is by range. The other reports an error when the range's lower bound lies
 * after its upper bound, comparing sub-addresses only when the main addresses are equal and the
 * register is treated as bit-addressable.
 */
using System;
using System.CodeDom;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Services;
using FenviDor.Device.Visit;
using FenviDor.HMI;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using VariableLibrary;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        private partial class ByRangeGateRule : PropertyRule
        {
            protected override void Execute(RuleContext context)
            {
                var hmiAddress = ((AddressSearchModel)context.Target);

                // When ByRange is not set, the inner rule is skipped and nothing is validated.
                if (hmiAddress.ByRange)
                {
                    RuleContext nextContext = context.GetChainedContext(_innerRule);
                    _innerRule.Execute(nextContext);
                }
            }
        }

        private class LeftValueMustNotGreaterThanRightValueRule : CommonBusinessRule
        {
            protected override void Execute(RuleContext context)
            {
                var hmiAddress = ((AddressSearchModel)context.Target);

                if (null == hmiAddress.Register)
                {
                    return;
                }

                if (!hmiAddress.ByRange)
                {
                    return;
                }

                // Both bounds are widened to long before subtracting, so the difference cannot
                // overflow. For example, upper 10 and lower 12 gives -2, which is an error.
                var number = (long)hmiAddress.MainAddressOfUpper - (int)hmiAddress.MainAddressOfLower;

                // Sub-addresses count only for registers with no set address type that are
                // bit-addressed or have sub-addresses.
                var bRegister = hmiAddress.AddressType == AddressType.NotSetAddressType
                    && (hmiAddress.UseWordRegisterAsBit || hmiAddress.Register.HasSubAddr);

                var subNumber = (long)hmiAddress.SubAddressOfUpper - (int)hmiAddress.SubAddressOfLower;

                if (number < 0)
                {
                    context.AddErrorResult(Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                }
                else if (bRegister)
                {
                    // Equal main addresses fall back to sub-address order. For example, main 5 to
                    // 5 with sub 7 to 3 gives -4, which is an error.
                    if (number == 0)
                    {
                        if (subNumber < 0)
                        {
                            context.AddErrorResult(Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                        }
                    }
                }
            }
        }
    }
}
