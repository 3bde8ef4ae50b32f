/*
 * Collects, searches and replaces the writable addresses inside an alert-and-event configuration.
 * GetAddresses lazily yields addresses in a fixed order: alert/event items loaded through the
 * helper, history data save settings, event counter settings, and database operation settings when
 * present and enabled. FindAddressesCore follows the same order and condition, giving each part a
 * location path below the parent so results show where an address sits. ReplaceAddressCore fetches
 * the address at a location through a location manager, applies the replacement and passes the
 * result to the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public class AlertAndEventConfigAddressProvider : AddressProvider
    {
        private readonly IAlertAndEventConfigModel _model;

        public AlertAndEventConfigAddressProvider([NotNull] IAlertAndEventConfigModel model)
        {
            // Fails at construction so later accesses to the model's global settings cannot hit a
            // null model.
            if (model == null) throw new ArgumentNullException(nameof(model));

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // As an iterator, nothing here runs until enumeration starts, so items are loaded at
            // the first MoveNext, not at the call.
            var list = new List<AlertAndEventItemModel>();
            // Items come from the helper filling a fresh list on each call, not from _model, so
            // every enumeration or search reloads them.
            AlertAndEventItemModelHelper.LoadAlertAndEventItems(list);
            foreach (var t in list.SelectMany(t => new AlertAndEventItemAddressProvider(t).GetAddresses()))
                yield return t;

            foreach (var t in new HistoryDataSaveAddressProvider(_model.AlertAndEventGlobalSet.HisDataSaveSet).GetAddresses())
                yield return t;

            foreach (var t in new AlertAndEventCounterSetAddressProvider(_model.AlertAndEventGlobalSet.EventCounterSet).GetAddresses())
                yield return t;

            // The null check comes first so an absent DbOperationData is skipped instead of
            // dereferenced; database addresses appear only when it exists and UseDbOpeartion is
            // true.
            if (_model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData != null && 
                _model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData.UseDbOpeartion)
            {
                foreach (var t in new DbOperationAddressProvider(_model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData).GetAddresses())
                    yield return t;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            var list = new List<AlertAndEventItemModel>();
            AlertAndEventItemModelHelper.LoadAlertAndEventItems(list);
            // Each item's path is the items frame plus a frame built from its Id, so results are
            // told apart by Id rather than by list index.
            for(var i = 0; i < list.Count; i++)
                results.AddRange(new AlertAndEventItemAddressProvider(list[i]).FindAddresses(parentLocation
                    .AppendNew(AlertAndEventConfigLocationTable.AlertAndEventItems)
                    .AppendNew(AlertAndEventConfigLocationTable.GetGuidLocationFrame(list[i].Id)), filter));

            results.AddRange(new HistoryDataSaveAddressProvider(_model.AlertAndEventGlobalSet.HisDataSaveSet).FindAddresses(parentLocation
                .AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet)
                .AppendNew(AlertAndEventConfigLocationTable.HisDataSaveSet), filter));

            results.AddRange(new AlertAndEventCounterSetAddressProvider(_model.AlertAndEventGlobalSet.EventCounterSet).FindAddresses(parentLocation
                .AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet)
                .AppendNew(AlertAndEventConfigLocationTable.EventCounterSet), filter));

            // Same condition as in GetAddresses; keep the two in step or search results and the
            // address list will disagree.
            if (_model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData != null && _model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData.UseDbOpeartion)
            {
                results.AddRange(new DbOperationAddressProvider(_model.AlertAndEventGlobalSet.HisDataSaveSet.DbOperationData).FindAddresses(parentLocation
                    .AppendNew(AlertAndEventConfigLocationTable.AlertAndEventGlobalSet)
                    .AppendNew(AlertAndEventConfigLocationTable.HisDataSaveSet)
                    .AppendNew(HistoryDataSaveLocationTable.DbOperation), filter));
            }
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
        {
            // The address is resolved from the locating context via a manager over the same model,
            // then handed to options.Replace together with the options.
            var address = options.Replace(new AlertAndEventConfigLocationManager(_model).GetData<IWritableAddress>(locatingContext), options);
            AlertAndEventItemModelHelper.ReplaceAlertAndEventItemAddress(address, locatingContext);
            return address;
        }
    }
}
