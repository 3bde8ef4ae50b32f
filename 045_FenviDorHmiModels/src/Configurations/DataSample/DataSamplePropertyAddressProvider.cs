/*
 * Lists and searches the addresses used by a data-sample configuration, and replaces one of them
 * by its location. GetAddresses and FindAddressesCore walk the same model fields in the same order
 * under the same conditions. First come the starting, pause and clear addresses, each behind its
 * own flag, then the word or bit trigger address in trigger mode only. The trigger-condition and
 * history-save sub-providers follow, then the database-operation and file-manager sub-providers
 * when present and switched on. FindAddressesCore tags each hit with a location built from
 * DataSampleConfigLocationTable frames, and ReplaceAddressCore resolves such a location back
 * through DataSamplePropertyLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.TriggerConditions;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.DataSample
{
    public class DataSamplePropertyAddressProvider : AddressProvider
    {

        /// <summary>
        /// Both enumerators use yield, so the model's flags are read when the caller iterates, not
        /// when the provider is constructed.
        /// </summary>
        private readonly IDataSamplePropertyModel _model;



        public DataSamplePropertyAddressProvider([NotNull]IDataSamplePropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }


        /// <summary>
        /// Yields the addresses currently in use, without locations. The two trigger-address tests
        /// differ only in Condition, so at most one of WordSmartAddress and BitSmartAddress is
        /// returned, and neither is returned outside trigger mode.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.UseSerialAddress)
            {
                yield return _model.StartingAddress;
            }
            if (_model.IsPauseControl)
            {
                yield return _model.PauseAddress;
            }
            if (_model.IsClearControl)
            {
                yield return _model.ClearAddress;
            }
            if (_model.TriggerConditionInfo.Condition == AddressType.Word && _model.DataSampleMode == DataSampleMode.Trigger)
            {
                yield return _model.WordSmartAddress;
            }
            if (_model.TriggerConditionInfo.Condition == AddressType.Bit && _model.DataSampleMode == DataSampleMode.Trigger)
            {
                yield return _model.BitSmartAddress;
            }

            // Trigger-condition and history-save addresses are included whatever the mode or
            // flags.
            foreach (var tmpAddress in new TriggerConditionAddressProvider(_model.TriggerConditionInfo).GetAddresses())
            {
                yield return tmpAddress;
            }


            foreach (var address in new HistoryDataSaveAddressProvider(_model.HistoryDataSaveInfo).GetAddresses())
            {
                yield return address;
            }

            // The null test comes first and && short-circuits, so a missing DbOperationData is
            // skipped rather than dereferenced; FileManagerData below is guarded the same way.
            if (_model.HistoryDataSaveInfo.DbOperationData!=null&&_model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)
            {
                foreach (var address in new DbOperationAddressProvider(_model.HistoryDataSaveInfo.DbOperationData).GetAddresses())
                {
                    yield return address;
                }
            }

            if (_model.HistoryDataSaveInfo.FileManagerData != null && _model.HistoryDataSaveInfo.FileManagerData.UseFileManager)
            {
                foreach (var address in new FileManagerAddressProvider(_model.HistoryDataSaveInfo.FileManagerData).GetAddresses())
                {
                    yield return address;
                }
            }

        }

        /// <summary>
        /// Mirrors GetAddresses branch for branch, so keep the two in step. A hit's location here
        /// must name a frame that DataSamplePropertyLocationManager accepts under the same
        /// condition. Each direct address gets parentLocation plus one frame; each sub-provider
        /// gets parentLocation plus its section frame and extends it itself.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            if (_model.UseSerialAddress)
            {

                foreach (var result in _model.StartingAddress.FindAddress(parentLocation.AppendNew(DataSampleConfigLocationTable.StartingAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.IsPauseControl)
            {

                foreach (var result in _model.PauseAddress.FindAddress(parentLocation.AppendNew(DataSampleConfigLocationTable.PauseAddress), filter))
                {
                    yield return result;
                }
            }


            if (_model.IsClearControl)
            {

                foreach (var result in _model.ClearAddress.FindAddress(parentLocation.AppendNew(DataSampleConfigLocationTable.ClearAddress), filter))
                {
                    yield return result;
                }
            }

            if (_model.TriggerConditionInfo.Condition == AddressType.Word && _model.DataSampleMode == DataSampleMode.Trigger)
            {

                foreach (var result in _model.WordSmartAddress.FindAddress(parentLocation.AppendNew(DataSampleConfigLocationTable.WordSmartAddress), filter))
                {
                    yield return result;
                }
            }
            if (_model.TriggerConditionInfo.Condition == AddressType.Bit && _model.DataSampleMode == DataSampleMode.Trigger)
            {

                foreach (var result in _model.BitSmartAddress.FindAddress(parentLocation.AppendNew(DataSampleConfigLocationTable.BitSmartAddress), filter))
                {
                    yield return result;
                }
            }

            // Unlike GetAddresses, the sub-provider is asked through FindAddresses with a section
            // location so its hits carry a full path.
            foreach (var tmpResult in new TriggerConditionAddressProvider(_model.TriggerConditionInfo).FindAddresses(parentLocation.AppendNew(DataSampleConfigLocationTable.TriggerConditionInfo),filter))
            {
                yield return tmpResult;
            }


            foreach (var resultAddress in new HistoryDataSaveAddressProvider(_model.HistoryDataSaveInfo).FindAddresses(parentLocation.AppendNew(DataSampleConfigLocationTable.HistoryDataSaveInfo), filter))
            {
                yield return resultAddress;
            }

            if (_model.HistoryDataSaveInfo.DbOperationData != null && _model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)
            {
                foreach (var address in new DbOperationAddressProvider(_model.HistoryDataSaveInfo.DbOperationData).FindAddresses(parentLocation.AppendNew(DataSampleConfigLocationTable.DbOperation),filter))
                {
                    yield return address;
                }
            }

            if (_model.HistoryDataSaveInfo.FileManagerData != null && _model.HistoryDataSaveInfo.FileManagerData.UseFileManager)
            {
                foreach (var address in new FileManagerAddressProvider(_model.HistoryDataSaveInfo.FileManagerData).FindAddresses(parentLocation.AppendNew(DataSampleConfigLocationTable.FileManager), filter))
                {
                    yield return address;
                }
            }

        }

     
        /// <summary>
        /// Resolves the location in locatingContext to the address it names, then hands that
        /// address to options.Replace. For example, a context holding only the StartingAddress
        /// frame with UseSerialAddress on resolves to _model.StartingAddress. With UseSerialAddress
        /// off, the location manager's lookup returns false for that frame.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return options.Replace(new DataSamplePropertyLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

    }
}
