/*
 * Runs address rules over every address in a PLC trigger condition. Check validates its arguments
 * and then asks a PLCTriggerConditionAddressProvider for the addresses under the given parent
 * location. It hands each address, with its own location, to AddressUtils.Check, so a reported
 * problem points at the condition entry it came from.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// 表示关于<see cref="IPLCTriggerConditionModel"/>的规则检查器。
    /// </summary>
    public class PLCTriggerConditionChecker : IChecker
    {
        /// <summary>
        /// Trigger condition to check; fixed at construction and never null.
        /// </summary>
        private readonly IPLCTriggerConditionModel _model;

        /// <summary>
        /// 使用指定的<see cref="IPLCTriggerConditionModel"/>初始化<see cref="PLCTriggerConditionChecker"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPLCTriggerConditionModel"/>。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>为<c>null</c>。</exception>
        public PLCTriggerConditionChecker([NotNull] IPLCTriggerConditionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="ruleContext" />为<c>null</c>。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="parentLocation" />为<c>null</c>。</exception>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // A provider is built on each call, so the addresses match the model's conditions at
            // the time of the check.
            foreach (var addressSearchResult in new PLCTriggerConditionAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location);
            }
        }
    }
}
