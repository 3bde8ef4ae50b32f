/*
 * Validates the bounds of a range address search. Rule runs MainAddressRule only when ByRange is
 * set, and MainAddressRule adds an error result when the upper bound lies below the lower one.
 * Sub-addresses decide only when the main addresses are equal.
 */
namespace FenviDor.Hmi.SearchAndReplace.Address
{
    using System;
    using Library.Core;
    using Csla;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using FenviDor.Models;
    using Drawing;
    using Device.Configuration;
    using Library.FormulaEditor;
    using HMI.Controls;
    using Devices.PLC.Setting;
    using FenviDor.Hmi.Address;

    [Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        private class Rule : PropertyRule
        {
            private readonly IBusinessRule _innerRule = new MainAddressRule();

            protected override void Execute(RuleContext o)
            {
                var target = ((AddressSearchModel)o.Target);
                if (target.ByRange)
                {
                    // The inner rule runs against a context chained to this one, so its results
                    // are reported through the outer rule.
                    var mainRule = o.GetChainedContext(_innerRule);
                    _innerRule.Execute(mainRule);
                }

            }
        }

        private class MainAddressRule : CommonBusinessRule
        {
            protected override void Execute(RuleContext o)
            {
                var model = (AddressSearchModel)o.Target;

                if (model.Register == null)
                {
                    return;
                }

                if (!model.ByRange)
                {
                    return;
                }

                // An upper bound below the lower one gives a negative difference, e.g. lower 10
                // and upper 7 give -3, which triggers the error below.
                long diff = (long)model.MainAddressOfUpper - model.MainAddressOfLower;

                bool hasSubAddr;
                // An explicit AddressType ignores sub-addresses, while a word register used as
                // bits always compares them.
                if (model.AddressType != AddressType.None)
                {
                    hasSubAddr = false;
                }
                else if (model.UseWordRegisterAsBit)
                {
                    hasSubAddr = true;
                }
                else
                {
                    hasSubAddr = model.Register.HasSubAddr;
                }

                long diff2 = (long)model.SubAddressOfUpper - model.SubAddressOfLower;

                // Example: lower 10.5 and upper 10.3 give diff 0 and diff2 -2, which is an error
                // only when sub-addresses count.
                if (diff < 0 || (hasSubAddr && diff == 0 && diff2 < 0))
                {
                    String num = FenviDor.Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}");
                    o.AddErrorResult(num);
                }
            }
        }
    }
}
