/*
 * Collects the writable addresses that an alert-and-event counter configuration actually uses. It
 * can return them as a flat list or as search results tagged with the location path where each one
 * sits. Both enumerations walk the model in the same order: every group counter set through a
 * per-group provider, then the current, accumulated, clear-accumulated and alarm-status addresses,
 * then the single-statistics addresses. An address is included only when its enabling flag is set,
 * the same flags AlertAndEventCounterSetLocationManager checks when it resolves a location, and
 * replacement goes through that manager.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using System.Collections.Generic;

    using Address;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Locating;
    using SearchAndReplace.Address;

    public class AlertAndEventCounterSetAddressProvider : AddressProvider
    {
        private readonly IAlertAndEventCounterSetModel _model;

        /// <summary>
        /// The model's flags and addresses are read afresh on every call, so changes made to the
        /// model after construction show up in the next enumeration.
        /// </summary>
        public AlertAndEventCounterSetAddressProvider([NotNull] IAlertAndEventCounterSetModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public override IEnumerable<Hmi.Address.IWritableAddress> GetAddresses()
        {
            // Groups come first and the flag checks below drop any address whose feature is off,
            // so with every flag false and no groups the list is empty.
            var addresses = new List<Hmi.Address.IWritableAddress>();

            foreach (var groupAlertAndEventCounterSet in _model.GroupAlertAndEventCounterSets)
            {
                addresses.AddRange(new GroupAlertAndEventCounterSetAddressProvider(groupAlertAndEventCounterSet).GetAddresses());
            }
            if (_model.IsReportCurEventCount)
            {
                addresses.Add(_model.CurEventCountAddress);
            }
            if (_model.IsReportAccEventCount)
            {
                addresses.Add(_model.AccEventCountAddress);
            }
            if (_model.IsClearAccEventCount)
            {
                addresses.Add(_model.ClearAccEventCountAddress);
            }
            if (_model.IsShowCurrentAlarmStatus)
            {
                addresses.Add(_model.CurrentAlarmStatusAddress);
            }
            // The three statistics addresses need both UseSingleStatistic and their own flag; with
            // UseSingleStatistic false none is returned even if its own flag is set.
            if (_model.SingleAlertAndEventStatistics.UseSingleStatistic)
            {
                if (_model.SingleAlertAndEventStatistics.UseTriggerTimes)
                {
                    addresses.Add(_model.SingleAlertAndEventStatistics.TriggerTimesAddress);
                }
                if (_model.SingleAlertAndEventStatistics.UseContinuedTime)
                {
                    addresses.Add(_model.SingleAlertAndEventStatistics.ContinuedTimeAddress);
                }
                if (_model.SingleAlertAndEventStatistics.IsClearRecords)
                {
                    addresses.Add(_model.SingleAlertAndEventStatistics.ClearRecordsAddress);
                }
            }

            return addresses;
        }

        /// <summary>
        /// Mirrors GetAddresses step for step, but pairs each address with its location so that a
        /// result can later be resolved by the location manager. Results are appended in the same
        /// model order.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<Hmi.Address.IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            // All groups share one UseGroupCounterSet frame, under which each group is keyed by
            // its GroupId rather than its list position. For example, a group with GroupId 3
            // stored first in the list sits at parent / UseGroupCounterSet / index 3, which is
            // what the location manager matches on.
            var groupCounterSetsLocation = parentLocation.AppendNew(AlertAndEventConfigLocationTable.UseGroupCounterSet);
            foreach (var GroupAlertAndEventCounterSet in _model.GroupAlertAndEventCounterSets)
            {
                var groupAlertAndEventCounterSetLocation = groupCounterSetsLocation.AppendNew(new IndexLocationFrame(GroupAlertAndEventCounterSet.GroupId));
                results.AddRange(new GroupAlertAndEventCounterSetAddressProvider(GroupAlertAndEventCounterSet)
                                    .FindAddresses(groupAlertAndEventCounterSetLocation, filter));
            }
            // Top-level addresses sit one frame below the parent, each under its own table frame,
            // with no group segment in their path.
            if (_model.IsReportCurEventCount)
            {
                results.AddRange(AddressUtils.FindAddress(_model.CurEventCountAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.CurEventCountAddress), filter));
            }
            if (_model.IsReportAccEventCount)
            {
                results.AddRange(AddressUtils.FindAddress(_model.AccEventCountAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AccEventCountAddress), filter));
            }
            if (_model.IsClearAccEventCount)
            {
                results.AddRange(AddressUtils.FindAddress(_model.ClearAccEventCountAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.ClearAccEventCountAddress), filter));
            }
            if (_model.IsShowCurrentAlarmStatus)
            {
                results.AddRange(AddressUtils.FindAddress(_model.CurrentAlarmStatusAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.CurrentAlarmStatusAddress), filter));
            }

            if (_model.SingleAlertAndEventStatistics.UseSingleStatistic)
            {
                if (_model.SingleAlertAndEventStatistics.UseTriggerTimes)
                {
                    results.AddRange(AddressUtils.FindAddress(_model.SingleAlertAndEventStatistics.TriggerTimesAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.TriggerTimesAddress), filter));
                }
                if (_model.SingleAlertAndEventStatistics.UseContinuedTime)
                {
                    results.AddRange(AddressUtils.FindAddress(_model.SingleAlertAndEventStatistics.ContinuedTimeAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.ContinuedTimeAddress), filter));
                }
                if (_model.SingleAlertAndEventStatistics.IsClearRecords)
                {
                    results.AddRange(AddressUtils.FindAddress(_model.SingleAlertAndEventStatistics.ClearRecordsAddress, parentLocation.AppendNew(AlertAndEventConfigLocationTable.ClearRecordsAddress), filter));
                }
            }

            return results;
        }

        /// <summary>
        /// Resolves the address at the located path through AlertAndEventCounterSetLocationManager
        /// and returns whatever options.Replace makes of it; this method itself assigns nothing on
        /// the model.
        /// </summary>
        protected override Hmi.Address.IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new AlertAndEventCounterSetLocationManager(_model).GetData<Hmi.Address.IWritableAddress>(locatingContext));
        }
    }
}
