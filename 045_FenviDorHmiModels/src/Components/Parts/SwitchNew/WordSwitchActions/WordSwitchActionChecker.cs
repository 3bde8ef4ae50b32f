/*
 * Validates one word switch action. It first checks every address the action uses, taken with its
 * location from an address provider, and passes a flag marking some addresses for write checking.
 * It then applies one rule based on the function type. For add, subtract, increase and decrease, a
 * looping range with two constant limits needs the lower limit below the upper. For ASCII with a
 * constant value, that constant must not be empty. Each failed rule adds one error at a location
 * under the action's own location.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class WordSwitchActionChecker : IChecker
    {
        private readonly IWordSwitchActionData _model;

        public WordSwitchActionChecker([NotNull] IWordSwitchActionData model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            foreach (var result in new WordSwitchActionAddressProvider(_model).GetAddresses(parentLocation))
            {
                // isWrite is true only for an adapter over AddressData whose parent is a word
                // switch action of ASCII type; any other address, including one that is not an
                // adapter, is checked with false.
                var isWrite = result.Address is NewAddressToWriteableAddressAdapter &&
                              (result.Address as NewAddressToWriteableAddressAdapter).NewAddress is AddressData &&
                              (result.Address as NewAddressToWriteableAddressAdapter).NewAddress
                              .Parent is WordSwitchActionData &&
                              ((result.Address as NewAddressToWriteableAddressAdapter).NewAddress
                              .Parent as WordSwitchActionData).Usage.FuncType == SwitchWordFuncType.ASCII;
                // AddressUtils.Check reports any address error itself, at the location supplied by
                // the provider.
                AddressUtils.Check(result.Address, ruleContext, result.Location, isWrite);
            }

            // The add and subtract types read their limits from
            // Usage.AutoCaculate.ManualCaculate.
            if (_model.Usage.FuncType == SwitchWordFuncType.Add ||
                _model.Usage.FuncType == SwitchWordFuncType.Subtract)
            {
                // The limits are compared only when the range loops and both limits are constants;
                // variable limits are skipped. Equal limits also fail: a lower limit of 10 and an
                // upper limit of 10 give 10 >= 10 and add the error. Convert.ToDecimal turns a
                // null constant into 0 and throws on text that is not a number.
                if (_model.Usage.AutoCaculate.ManualCaculate.LoopDirection != LoopDirectionType.None
                    && _model.Usage.AutoCaculate.ManualCaculate.LowerLimit.VariableType == VariableType.Constant
                    && _model.Usage.AutoCaculate.ManualCaculate.UpperLimit.VariableType == VariableType.Constant
                    && Convert.ToDecimal(_model.Usage.AutoCaculate.ManualCaculate.LowerLimit.Constant) >=
                    Convert.ToDecimal(_model.Usage.AutoCaculate.ManualCaculate.UpperLimit.Constant))
                {
                    // The error path runs AutoCaculate, ManualCaculate, UpperLowerLimit, following
                    // the nested property that holds these limits.
                    ruleContext.AddErrorResult(
                            StringParser.Parse(
                                "${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}"),
                            parentLocation.AppendNew(SwitchSettingsLocationTable.AutoCaculate)
                                .AppendNew(WordSwitchActionLocationTable.ManualCaculate)
                                .AppendNew(WordSwitchActionLocationTable.UpperLowerLimit));
                }
            }

            // The increase and decrease types use Usage.ManualCaculate, with the same
            // rule as above.
            if (_model.Usage.FuncType == SwitchWordFuncType.Increase ||
                _model.Usage.FuncType == SwitchWordFuncType.Decrease)
            {
                if (_model.Usage.ManualCaculate.LoopDirection != LoopDirectionType.None
                    && _model.Usage.ManualCaculate.LowerLimit.VariableType == VariableType.Constant
                    && _model.Usage.ManualCaculate.UpperLimit.VariableType == VariableType.Constant
                    && Convert.ToDecimal(_model.Usage.ManualCaculate.LowerLimit.Constant) >=
                    Convert.ToDecimal(_model.Usage.ManualCaculate.UpperLimit.Constant))
                {
                    // This path has no AutoCaculate frame because these limits sit directly on
                    // Usage.ManualCaculate.
                    ruleContext.AddErrorResult(
                            StringParser.Parse(
                                "${res:FenviDor.Components.Parts.NumericCharNumberFormat.MaxThanMin}"),
                            parentLocation.AppendNew(SwitchSettingsLocationTable.ManualCaculate)
                                .AppendNew(WordSwitchActionLocationTable.UpperLowerLimit));
                }
            }

            if (_model.Usage.FuncType == SwitchWordFuncType.ASCII)
            {
                // Only a constant value is checked; an ASCII value taken from a variable gets no
                // error here.
                if (_model.Usage.ConstSet.ConstSet.VariableType == VariableType.Constant)
                {
                    // The null-conditional call and IsNullOrEmpty make a null constant and an
                    // empty string both count as missing, while a string of spaces passes.
                    if (string.IsNullOrEmpty(_model.Usage.ConstSet.ConstSet.Constant?.ToString()))
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchWordFuncInfo.AddASCIIConstantNull}"),
                            parentLocation.AppendNew(SwitchSettingsLocationTable.ConstSet)
                                .AppendNew(WordSwitchActionLocationTable.ConstString));
                    }
                }
            }
        }
    }
}
