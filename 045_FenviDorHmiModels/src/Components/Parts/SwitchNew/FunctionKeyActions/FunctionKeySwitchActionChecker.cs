/*
 * Validates a function-key switch action and records problems in the rule context instead of
 * throwing. Each error's location appends one frame to the caller's path.
 * FunctionKeySwitchActionLocationManager accepts exactly those two frames as terminal, so an error
 * can be traced back to its field.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Common.LocationTableForScreen;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions
{
    /// <summary>
    ///     表示功能键开关动作规则的检查器。
    /// </summary>
    public class FunctionKeySwitchActionChecker : Rule.IChecker
    {
        private readonly IFunctionKeySwitchActionData _model;

        /// <summary>
        ///     初始化一个 <see cref="FunctionKeySwitchActionChecker"/> 类实例。
        /// </summary>
        /// <param name="model">
        ///     功能键开关动作的数据所绑定的 <see cref="IFunctionKeySwitchActionData"/> 类规则模块实例。
        /// </param>
        public FunctionKeySwitchActionChecker([NotNull]IFunctionKeySwitchActionData model)
        {
            // Failing at construction means Check never has to test _model for null.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        ///     检查规则。
        /// </summary>
        /// <param name="ruleContext">
        ///     规则上下文。
        /// </param>
        /// <param name="parentLocation">
        ///     定位路径。
        /// </param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Only Keyboard and Macro are checked; any other function value adds no result.
            switch (_model.Function)
            {
                case SwitchFunctionType.Keyboard:
                    // This assumes KeyboardFunc is non-null whenever Function is Keyboard, which
                    // the data constructor arranges. Only the Unicode kind needs a key, and a null
                    // or empty Key yields one error.
                    if (_model.KeyboardFunc.KeyboardFuncType == SwitchKeyboardFuncType.Unicode &&
                        string.IsNullOrEmpty(_model.KeyboardFunc.Key))
                    {
                        ruleContext.AddErrorResult(
                            "${res:FenviDor.Components.Parts.SwitchPart.SwitchFKeyFuncInfo.UniconKeyNull}".Parse(),
                            parentLocation.AppendNew(SwitchSettingsLocationTable.Keyboard));
                    }
                    break;
                case SwitchFunctionType.Macro:
                    // The two checks exclude each other. An empty Guid means no macro was chosen;
                    // otherwise the macro service is asked whether the id exists. At most one
                    // error is added, and both point at the same MacroId frame.
                    if (_model.MacroFunc.Macro == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(
                            "${res:MacroSelector_SelectMacro}".Parse(),
                            parentLocation.AppendNew(MacroSelectorLocationTable.MacroId));
                    }
                    else if(!ruleContext.Services.MacroService.Exists(_model.MacroFunc.Macro))
                    {
                        ruleContext.AddErrorResult(
                            "${res:引用的宏不存在。}".Parse(),
                            parentLocation.AppendNew(MacroSelectorLocationTable.MacroId));
                    }
                    break;
            }
        }
    }
}
