/*
 * Validates an address search that works by range. ByRangeRule wraps another rule and runs it only
 * while ByRange is set. AddressRangeRule raises a localized error when the lower bound of the
 * range sorts after the upper bound.
 */
using System;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Services;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        private partial class ByRangeRule : PropertyRule
        {
            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel)context.Target;
                // When the search is not by range, the wrapped rule is skipped entirely and
                // reports nothing.
                if (!target.ByRange)
                {
                    return;
                }

                // The chained context lets the wrapped rule's results come back through this
                // rule's context.
                var chainedContext = context.GetChainedContext(_innerRule);
                _innerRule.Execute(chainedContext);
            }
        }

        #region 地址范围检查
        /// <summary>
        /// 地址范围检查
        /// </summary>
        private class AddressRangeRule : CommonBusinessRule
        {
            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel)context.Target;
                // Without a register, bounds cannot be compared, so no error is raised.
                if (target.Register == null)
                {
                    return;
                }

                if (!target.ByRange)
                {
                    return;
                }

                // Example: upper 10 and lower 12 give -2, which fails.
                long mainDifference = target.MainAddressOfUpper - (int)target.MainAddressOfLower;

                // Sub addresses are compared only for bit addresses, either when word registers
                // are used as bits or when the register has sub addresses.
                bool hasSubAddress;
                if (target.AddressType != FenviDor.Hmi.Address.AddressType.Bit)
                {
                    hasSubAddress = false;
                }
                else if (target.UseWordRegisterAsBit)
                {
                    hasSubAddress = true;
                }
                else
                {
                    hasSubAddress = target.Register.HasSubAddr;
                }

                long subDifference = target.SubAddressOfUpper - (int)target.SubAddressOfLower;

                // Sub addresses decide only when the main addresses are equal. Main 5/5 with sub
                // upper 3 and lower 7 gives -4 and fails, while main 6 over 5 passes whatever the
                // sub addresses are.
                if (mainDifference < 0L
                    || (hasSubAddress && mainDifference == 0L && subDifference < 0L))
                {
                    context.AddErrorResult(Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                }
            }
        }
        #endregion
    }
}
