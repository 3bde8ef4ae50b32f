/*
 * Holds two validation rules for searching by address range. One wraps an inner rule and runs it
 * only in range mode. The other reports an error when the upper address lies below the lower one.
 * Both read the AddressSearchModel from the rule context.
 */
#region

using System;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;

#endregion

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    /// <summary>
    ///     将软元件改成搜索相关信息的类。
    /// </summary>
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        #region Private Types

        /// <summary>
        ///     仅在按范围搜索时执行内部规则。
        /// </summary>
        private partial class RangeModeRule : PropertyRule
        {
            #region Methods

            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel) context.Target;

                // When not searching by range, the inner rule is skipped and adds no result.
                if (!target.ByRange) return;

                // A chained context lets the inner rule report its results through the outer
                // rule's context.
                var chainedContext = context.GetChainedContext(InnerRule);
                ((IBusinessRule) InnerRule).Execute(chainedContext);
            }

            #endregion
        }

        /// <summary>
        ///     检查按范围搜索时上限地址不小于下限地址。
        /// </summary>
        private class RangeOrderRule : CommonBusinessRule
        {
            #region Methods

            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel) context.Target;

                if (target.Register == null || !target.ByRange) return;

                long mainOffset = target.MainAddressOfUpper - (int) target.MainAddressOfLower;

                bool hasSubAddr;
                // Sub-addresses count only for bit registers that either use a word register as
                // bits or whose register has sub-addresses.
                if (target.AddressType != AddressType.BitRegister)
                    hasSubAddr = false;
                else
                    hasSubAddr = target.UseWordRegisterAsBit || target.Register.HasSubAddr;

                long subOffset = target.SubAddressOfUpper - (int) target.SubAddressOfLower;

                // The sub offset decides only when the main addresses are equal. For example, main
                // 5 and 5 with upper sub 3 and lower sub 7 gives an offset of -4, which is an
                // error.
                if (mainOffset < 0 || (hasSubAddr && mainOffset == 0 && subOffset < 0))
                {
                    context.AddErrorResult(
                        Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                }
            }

            #endregion
        }

        #endregion
    }
}
