/*
 * Validates a window action and records each error in the rule context at the location of the
 * faulty field. Address fields are checked through HMIWindowActionAddressProvider, so only the
 * address the current ExecuteType uses is validated, each at its own located hit. A macro action
 * is checked against the macro service, and a custom page switch against the window service. Unset
 * values, meaning an empty macro id or a Guid.Empty page, are not reported by this checker. Error
 * texts come from resource keys resolved by StringParser.
 */
using System;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
#pragma warning disable 0618
using FenviDor.HMI.Window;
#pragma warning restore 0618
using FenviDor.Locating;
using FenviDor.Services.Fs;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Window.Action
{
    /// <summary>
    /// 表示HMI窗口操作检查器。
    /// </summary>
    public class HMIWindowActionChecker : FenviDor.Hmi.Models.Rule.IChecker
    {
        #region Fields

        private readonly IHMIWindowActionModel _model;
        #endregion


        #region Constructors

        /// <summary>
        /// 构造实例。
        /// </summary>
        /// <param name="model">HMI窗口操作模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>为空。</exception>
        public HMIWindowActionChecker([NotNull] IHMIWindowActionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }
        #endregion


        #region Methods

        /// <summary>
        /// 检查窗口操作是否存在错误。
        /// </summary>
        /// <param name="ruleContext">检查场景。</param>
        /// <param name="parentLocation">触发操作模型的定位父节点。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // The provider's location-aware GetAddresses yields search results that pair each
            // address with its location under parentLocation. AddressUtils.Check uses that
            // location to place its own errors.
            var addressProvider = new HMIWindowActionAddressProvider(_model);
            foreach (var searchResult in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location);
            }
            //窗口操作执行码动作是调用宏指令
            if (_model.ExecuteType == HMIWindowExecuteType.ExcuteMacro)
            {
                // An empty macro id is skipped. Only a set id that the macro service does not know
                // produces an error, placed at the MacroId frame under parentLocation.
                if (!_model.MacroId.IsEmpty() && !ruleContext.Services.MacroService.Exists(_model.MacroId))
                {
                    ruleContext.AddErrorResult(GetMacroError(), parentLocation.AppendNew(HMIWindowActionLocationTable.MacroId));
                }
            }
            if (_model.ExecuteType == HMIWindowExecuteType.SwitchPage)
            {
                // The target window is checked only when one is set and the switch type is
                // CustomPage. Other switch types do not use SwitchPage.
                if (_model.SwitchPage != Guid.Empty && _model.SwitchPageType == HMIWindowSwitchPageType.CustomPage)
                {
                    // Reached only for a set Guid with the CustomPage switch type, so the window
                    // service is never asked about Guid.Empty.
                    if (!ruleContext.Services.WindowService.Exists(_model.SwitchPage))
                    {
                        ruleContext.AddErrorResult(GetWindowError(), parentLocation.AppendNew(HMIWindowActionLocationTable.SwitchPage));
                    }
                }
            }
        }
        /// <summary>
        /// 宏错误提示。
        /// </summary>
        public static string GetMacroError()
        {
            // The message raised when a set macro id is not found. It is static, so it can be
            // produced without a checker instance.
            return StringParser.Parse("${res:HMIWindowAction.PleaseSelectMarco}");
        }

        /// <summary>
        /// 切换的窗口不存在。
        /// </summary>
        public static string GetWindowError()
        {
            // The message raised when a custom switch page id is not found by the window service.
            return StringParser.Parse("${res:HMIWindowAction.SwitchWindow.NotExsist}");
        }
        #endregion
    }
}
