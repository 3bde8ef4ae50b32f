/*
 * Range-search validation for the address search model. ByRangeChainedRule runs its inner rule
 * only while the model searches by range. RangeValidationRule reports a localized error when the
 * upper address lies below the lower one. It compares sub-addresses only when the main addresses
 * are equal.
 */
using System;

using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;

using FenviDor.Hmi.Address;
using Torvoto.Core.Mapper;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    /// <summary>
    /// 查找模型。
    /// </summary>
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        #region Validation Rules

        /// <summary>
        /// 仅在按范围查找时执行内部规则。
        /// </summary>
        private partial class ByRangeChainedRule : PropertyRule
        {
            protected override void Execute(RuleContext context)
            {
                if (((AddressSearchModel)context.Target).ByRange)
                {
                    // The chained context lets the inner rule report its results through this
                    // outer rule's context.
                    RuleContext chainedContext = context.GetChainedContext(InnerRule);
                    InnerRule.Execute(chainedContext);
                }
            }
        }

        /// <summary>
        /// 查找模型的范围验证，用于限制左右值之间的关系。
        /// </summary>
        /// <example>如 左值(–Left)>右值(Right)，错误提示：左值应小于等于右值。</example>
        private class RangeValidationRule : CommonBusinessRule
        {
            /// <summary>
            /// 执行规则的具体内容。
            /// </summary>
            /// <param name="context"></param>
            protected override void Execute(RuleContext context)
            {
                AddressSearchModel target = (AddressSearchModel)context.Target;

                // Without a register or a range search, there is no range to check.
                if (target.Register == null || !target.ByRange)
                {
                    return;
                }

                long upperOffset = target.MainAddressOfUpper - (int)target.MainAddressOfLower;
                // Sub-addresses count only for bit registers that use a word register as bits or
                // whose register has sub-addresses.
                bool hasSubAddress = target.AddressType == AddressType.BIT_REGISTER && (target.UseWordRegisterAsBit || target.Register.HasSubAddr);
                long subUpperOffset = target.SubAddressOfUpper - (int)target.SubAddressOfLower;

                // Example: main addresses 100 to 100 give an offset of 0. Sub-addresses 5 to 3
                // give −2, so this is an error when sub-addresses count.
                if (upperOffset < 0 || (hasSubAddress && upperOffset == 0 && subUpperOffset < 0))
                {
                    // The message is read from a resource key, so it follows the current language.
                    String str = Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}");
                    context.AddErrorResult(str);
                }
            }
        }

        #endregion
    }
}
