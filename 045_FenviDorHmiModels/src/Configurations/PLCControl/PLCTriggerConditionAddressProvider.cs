/*
 * Supplies the addresses held in a PLC trigger condition's list of graphics conditions, for
 * listing, searching and replacing. Each graphics condition is served by its own
 * GraphicsConditionAddressProvider. Search results get locations made of the parent,
 * TriggerCondition and an index. PLCTriggerConditionLocationManager walks that same path when a
 * replacement resolves a location back to its address.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    /// <summary>
    /// 表示关于<see cref="IPLCTriggerConditionModel"/>的地址提供程序。
    /// </summary>
    public class PLCTriggerConditionAddressProvider : AddressProvider
    {
        /// <summary>
        /// Trigger condition whose graphics conditions are read; never null after construction.
        /// </summary>
        private readonly IPLCTriggerConditionModel _model;

        /// <summary>
        /// 使用指定的<see cref="IPLCTriggerConditionModel"/>初始化<see cref="PLCTriggerConditionAddressProvider"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPLCTriggerConditionModel"/>。</param>
        public PLCTriggerConditionAddressProvider([NotNull] IPLCTriggerConditionModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Flattens the addresses of every graphics condition in order. An empty or null
            // ConditionControls gives an empty sequence.
            return (_model.ConditionControls ?? Enumerable.Empty<IGraphicsConditionModel>()).SelectMany(t => new GraphicsConditionAddressProvider(t).GetAddresses());
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // A null or empty condition list yields no results. The method is an iterator, so none
            // of this runs until the results are enumerated.
            if (_model.ConditionControls != null && _model.ConditionControls.Any())
            {
                // The list gives each condition its position for the index frame; for example, the
                // third condition gets index 2.
                List<IGraphicsConditionModel> list = _model.ConditionControls.ToList();
                foreach (AddressSearchResult addressSearchResult in _model.ConditionControls.SelectMany(conditionModel =>
                    new GraphicsConditionAddressProvider(conditionModel).FindAddresses(parentLocation.AppendNew(PLCControlConfigLocationTable.TriggerCondition)
                        .AppendNew(PLCControlConfigLocationTable.GetIndexLocationFrame(list.IndexOf(conditionModel))), filter))) 
                {
                    yield return addressSearchResult;
                }
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager resolves the path to the address it names, and options.Replace
            // produces the new address from it.
            return options.Replace(
                new PLCTriggerConditionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
