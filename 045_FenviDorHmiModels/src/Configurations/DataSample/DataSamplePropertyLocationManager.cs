/*
 * Resolves a location path under a data-sample configuration to the object it names, as
 * ReplaceAddressCore does for an address found by DataSamplePropertyAddressProvider. GetDataCore
 * takes the first identity frame off the context and matches it against
 * DataSampleConfigLocationTable entries. Address frames are honoured only under the same flags
 * that decide whether the provider lists that address. Remaining frames usually go to a nested
 * location manager for that address or section. A false result means the frame names a part that
 * is currently switched off.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    public class DataSamplePropertyLocationManager : LocationManager
    {

        private readonly IDataSamplePropertyModel _model;


        public DataSamplePropertyLocationManager([NotNull]IDataSamplePropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Returns true when the location names something present now, passing it to getData if a
        /// callback was given; getData may be null just to test a location. Frames are compared
        /// with ==, and a frame matching none of the branches throws
        /// NotRecognizedLocationFrameException instead of returning false.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Dequeue removes this frame, so HasFrame below and any nested manager see only the
            // frames after it.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (identityLocationFrame == DataSampleConfigLocationTable.StartingAddress)
            {

                if (_model.UseSerialAddress)
                {

                    // No further frames means the location ends at the address itself, which is
                    // handed out whole; otherwise the address's own manager resolves the rest. For
                    // example, [StartingAddress] yields the address, while [StartingAddress, x]
                    // lets AddressLocationManager handle x.
                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.StartingAddress);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.StartingAddress).TryGetData<object>(locatingContext, getData);
                }
                // UseSerialAddress is off, so the starting address is not in use and the location
                // does not resolve.
                return false;
            }

            if (identityLocationFrame == DataSampleConfigLocationTable.PauseAddress)
            {

                if (_model.IsPauseControl)
                {

                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.PauseAddress);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.PauseAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }


            if (identityLocationFrame == DataSampleConfigLocationTable.ClearAddress)
            {

                if (_model.IsClearControl)
                {

                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.ClearAddress);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.ClearAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }

            if (identityLocationFrame == DataSampleConfigLocationTable.EffectiveWindowsId)
            {
                // The window id is a leaf: it is passed out as a Guid, and HasFrame is not
                // consulted.
                if (_model.IsValidOnOpenWindow)
                {

                    if (getData != null)
                    {
                        getData(_model.EffectiveWindowsId);
                    }
                    return true;
                }
                return false;
            }

            if (identityLocationFrame == DataSampleConfigLocationTable.WordSmartAddress)
            {
                // This is the same mode and condition test the provider uses, so a word-trigger
                // location stops resolving once the condition becomes Bit or the mode leaves
                // Trigger.
                if (_model.TriggerConditionInfo.Condition == AddressType.Word && _model.DataSampleMode == DataSampleMode.Trigger)
                {

                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.WordSmartAddress);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.WordSmartAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }

            if (identityLocationFrame == DataSampleConfigLocationTable.BitSmartAddress)
            {
                if (_model.TriggerConditionInfo.Condition == AddressType.Bit && _model.DataSampleMode == DataSampleMode.Trigger)
                {

                    if (!locatingContext.HasFrame)
                    {
                        if (getData != null)
                        {
                            getData(_model.BitSmartAddress);
                        }
                        return true;
                    }

                    return new AddressLocationManager(_model.BitSmartAddress).TryGetData<object>(locatingContext, getData);
                }
                return false;
            }

            // The trigger-condition and history-save sections are always present, so they are
            // delegated without a flag test and their managers decide the result.
            if (identityLocationFrame == DataSampleConfigLocationTable.TriggerConditionInfo)
            {

                return new TriggerConditionLocationManager(_model.TriggerConditionInfo).TryGetData<object>(locatingContext, getData);
            }

            if (identityLocationFrame == DataSampleConfigLocationTable.HistoryDataSaveInfo)
            {

                return new HistoryDataSaveLocationManager(_model.HistoryDataSaveInfo).TryGetData<object>(locatingContext, getData);
            }

            if (identityLocationFrame == DataSampleConfigLocationTable.DbOperation)
            {
                return true;
            }


            if (identityLocationFrame == DataSampleConfigLocationTable.FileManager)
            {

                return new FileManagerLocationManager(_model.HistoryDataSaveInfo.FileManagerData).TryGetData<object>(locatingContext, getData);
            }


            // Reached for any frame not matched by the branches above.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
