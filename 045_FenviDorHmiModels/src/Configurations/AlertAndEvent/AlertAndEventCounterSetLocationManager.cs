/*
 * Resolves a location path inside an alert-and-event counter configuration back to the address it
 * names, by walking the frames that the address provider produces. The first frame picks either
 * the group list or one top-level or statistics address. A group path continues in the per-group
 * manager. An address path either ends there, handing the address to the optional callback, or
 * continues into AddressLocationManager for deeper frames. A path to a feature whose flag is off
 * resolves to false rather than to its stored address.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;
    using System.Linq;

    using Address;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Locating;

    public class AlertAndEventCounterSetLocationManager : Locating.LocationManager
    {
        private readonly IAlertAndEventCounterSetModel _model;

        public AlertAndEventCounterSetLocationManager([NotNull] IAlertAndEventCounterSetModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Frames are dequeued from locatingContext in order, so each level consumes only its own
        /// part of the path. getData may be null when a caller only needs to know whether the path
        /// resolves, and the return value gives that answer.
        /// </summary>
        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == AlertAndEventConfigLocationTable.UseGroupCounterSet)
            {
                // The index frame holds a GroupId, not a list position. First throws
                // InvalidOperationException when no group has that id, and with duplicate ids it
                // takes the earliest one in list order.
                var index = locatingContext.Dequeue<IndexLocationFrame>();
                return new GroupAlertAndEventCounterSetLocationManager(_model.GroupAlertAndEventCounterSets.ToList().First((t) => t.GroupId == index.Index)).TryGetData(locatingContext, getData);
            }
            if (frame == AlertAndEventConfigLocationTable.CurEventCountAddress)
            {
                // Each address branch follows one pattern: with its flag off the path resolves to
                // false; with the flag on and no frames left the address itself is the result;
                // with frames left the rest is resolved inside the address.
                if (_model.IsReportCurEventCount)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.CurEventCountAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.CurEventCountAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == AlertAndEventConfigLocationTable.AccEventCountAddress)
            {
                if (_model.IsReportAccEventCount)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.AccEventCountAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.AccEventCountAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == AlertAndEventConfigLocationTable.ClearAccEventCountAddress)
            {
                if (_model.IsClearAccEventCount)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.ClearAccEventCountAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.ClearAccEventCountAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == AlertAndEventConfigLocationTable.CurrentAlarmStatusAddress)
            {
                if (_model.IsShowCurrentAlarmStatus)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.CurrentAlarmStatusAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.CurrentAlarmStatusAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == AlertAndEventConfigLocationTable.ClearRecordsAddress)
            {
                // Statistics addresses need both UseSingleStatistic and their own flag, the same
                // nesting the provider uses, so a location it returned stays resolvable while both
                // flags hold.
                if (_model.SingleAlertAndEventStatistics.UseSingleStatistic && _model.SingleAlertAndEventStatistics.IsClearRecords)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.SingleAlertAndEventStatistics.ClearRecordsAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.SingleAlertAndEventStatistics.ClearRecordsAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == AlertAndEventConfigLocationTable.TriggerTimesAddress)
            {
                if (_model.SingleAlertAndEventStatistics.UseSingleStatistic && _model.SingleAlertAndEventStatistics.UseTriggerTimes)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.SingleAlertAndEventStatistics.TriggerTimesAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.SingleAlertAndEventStatistics.TriggerTimesAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            if (frame == AlertAndEventConfigLocationTable.ContinuedTimeAddress)
            {
                if (_model.SingleAlertAndEventStatistics.UseSingleStatistic && _model.SingleAlertAndEventStatistics.UseContinuedTime)
                {
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.SingleAlertAndEventStatistics.ContinuedTimeAddress);
                        }
                        return true;
                    }
                    return new AddressLocationManager(_model.SingleAlertAndEventStatistics.ContinuedTimeAddress).TryGetData(locatingContext, getData);
                }

                return false;
            }
            // A frame that matches none of the table entries above ends resolution with an
            // exception instead of false, keeping a malformed path distinct from a disabled
            // feature.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
