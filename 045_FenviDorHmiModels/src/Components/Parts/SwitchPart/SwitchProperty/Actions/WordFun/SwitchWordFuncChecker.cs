/*
 * Checks every address that a word-function action refers to. WordFuncAddressProvider collects the
 * model's addresses, each paired with its location under the given parent location. Each one is
 * then passed to AddressUtils.Check, so any rule results are tied to that address's own location.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun
{
    /// <summary>
    /// 字功能Checker
    /// </summary>
    public class SwitchWordFuncChecker
    {
        /// <summary>
        /// 模型
        /// </summary>
        private readonly ISwitchWordFuncModel _model;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="model"> </param>
        public SwitchWordFuncChecker([NotNull] ISwitchWordFuncModel model)
        {
            // The model is required because Check reads its addresses on every call.
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Check
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Locations are built below parentLocation, so checking the same action under a
            // different parent reports against different paths.
            var list = new WordFuncAddressProvider(_model).GetAddresses(parentLocation);
            foreach (var item in list)
            {
                // Each address is checked on its own with its own location; one entry's result
                // does not stop the loop from checking the rest.
                AddressUtils.Check(item.Address, ruleContext, item.Location, false);
            }
        }
    }
}
