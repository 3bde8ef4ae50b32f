/*
 * Two CSLA rules of the address search model act only in range mode: one hands validation to the
 * chained rule bkQ78vbZwk, and the other reports an error when the range's upper bound lies below
 * its lower bound.
 */
using System;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        private partial class AddressSearchRule : PropertyRule
        {
            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel)context.Target;

                // Outside range mode the chained rule is skipped, so no bound checks apply.
                if (!target.ByRange)
                    return;

                var chainedContext = context.GetChainedContext(bkQ78vbZwk);
                bkQ78vbZwk.Execute(chainedContext);
            }
        }

        private class RangeOrderBusinessRule : CommonBusinessRule
        {
            protected override void Execute(RuleContext context)
            {
                var target = (AddressSearchModel)context.Target;

                if (target.Register == null)
                    return;

                if (!target.ByRange)
                    return;

                // For example, upper main address 10 and lower 12 give -2, which is an error.
                var actual = (target.MainAddressOfUpper - (int)target.MainAddressOfLower);
                bool isBit = false;
                // Sub addresses count only for Byte addresses used as bits, either by the
                // word-as-bit option or by a register with sub addresses.
                if (target.AddressType == AddressType.Byte)
                {
                    if (target.UseWordRegisterAsBit)
                    {
                        isBit = true;
                    }
                    else
                    {
                        isBit = target.Register.HasSubAddr;
                    }
                }
                var subActual = (target.SubAddressOfUpper - (int)target.SubAddressOfLower);

                // When main addresses are equal, bit ranges compare sub addresses: upper 3 and
                // lower 7 give -4, which is an error.
                if (actual < 0 || (isBit && actual == 0 && subActual < 0))
                    context.AddErrorResult(Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
            }
        }
    }
}
