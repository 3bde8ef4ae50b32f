/*
 * Exposes the addresses inside a trigger condition to the shared address search and replace
 * machinery. Only a word-type condition contributes addresses. Its work is delegated to
 * WordConditionAddressProvider, and search results are placed under the "wordconditionbox" frame.
 * Replacement resolves a location back to an address through TriggerConditionLocationManager,
 * which expects that same frame.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.TriggerConditions;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.TriggerConditions
{
    /// <summary>
    /// 触发条件的地址提供器。
    /// </summary>
    public class TriggerConditionAddressProvider : AddressProvider
    {
        /// <summary>
        /// Read on every call, so changes to the model's Condition or WordCondition after
        /// construction are seen by later searches.
        /// </summary>
        private readonly ITriggerConditionModel _model;

        /// <summary>
        /// 初始化。
        /// </summary>
        /// <param name="model"></param>
        public TriggerConditionAddressProvider([NotNull] ITriggerConditionModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }

            _model = model;
        }

        /// <summary>
        /// 获取所有对象的地址。
        /// </summary>
        /// <returns>所有对象的地址。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> addresses = new List<IWritableAddress>();
            // A bit-type condition yields an empty list here, even when BitCondition holds data.
            if (_model.Condition == AddressType.Word)
            {
                addresses.AddRange(new WordConditionAddressProvider(_model.WordCondition).GetAddresses());
            }

            return addresses;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> results = new List<AddressSearchResult>();
            if (_model.Condition == AddressType.Word)
            {
                // The appended frame must be the one the location manager dequeues. Otherwise,
                // replacing a found address cannot resolve its location.
                results.AddRange(new WordConditionAddressProvider(_model.WordCondition).FindAddresses(
                    parentLocation.AppendNew(TriggerConditionLocationTable.wordconditionbox), filter));
            }
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // A new location manager is built per call over the same model, and the address it
            // finds is handed to the replace options.
            return options.Replace(new TriggerConditionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
