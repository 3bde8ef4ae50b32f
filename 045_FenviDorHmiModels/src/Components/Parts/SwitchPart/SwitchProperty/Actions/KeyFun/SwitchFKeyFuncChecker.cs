/*
 * Validates an F-key switch action whose function is Macro. It reports an error at the
 * MacroSetting location when no macro is chosen or when the macro service does not know the chosen
 * one.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun
{
    /// <summary>
    /// F功能键功能检查器。
    /// </summary>
    public class SwitchFKeyFuncChecker : IChecker
    {
        private readonly ISwitchFKeyFuncModel _model;

        public SwitchFKeyFuncChecker([NotNull] ISwitchFKeyFuncModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // Other functions skip every check, so a leftover MacroSetting is ignored.
            if (_model.Function != FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.Macro)
                return;

            // An unset macro gets the add-macro message and returns at once, so a call adds at
            // most one error and the service lookup runs only for a set id.
            if (_model.MacroSetting.IsEmpty())
            {
                ruleContext.AddErrorResult(GetAddMacroError(),
                                  parentLocation.AppendNew(SwitchFKeyFuncLocationTable.MacroSetting));
                return;
            }

            if (!ruleContext.Services.MacroService.Exists(_model.MacroSetting))
            {
                ruleContext.AddErrorResult(GetMacroError(),
                                  parentLocation.AppendNew(SwitchFKeyFuncLocationTable.MacroSetting));
            }
        }

        /// <summary>
        /// Both messages are resolved from resource keys through StringParser on each call, and
        /// they are public so other code can reuse them.
        /// </summary>
        public static string GetAddMacroError()
        {
            return FenviDor.Services.Fs.StringParser.Parse(
                "${res:FenviDor.Components.Parts.SwitchPart.SwitchFKeyFuncInfo.AddMacroSettingRule}");
        }

        public static string GetMacroError()
        {
            return FenviDor.Services.Fs.StringParser.Parse("${res:引用的宏不存在。}");
        }
    }
}
