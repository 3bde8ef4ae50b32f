/*
 * Lists the registers that a CSV export part uses, limited to the ones its current settings
 * enable, for address listing, search and replace. GetAddresses yields the active addresses.
 * FindAddressesCore pairs each matching active address with a location built from an
 * ExportCSVLocationTable frame. ReplaceAddressCore resolves such a location back through
 * ExportCSVLocationManager. Each address has one enabling condition, and the same condition is
 * written in GetAddresses, in FindAddressesCore and in ExportCSVLocationManager, so a change to
 * one has to be made in all three.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ExportCSV;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportCSV
{
    public class ExportCSVAddressProvider : AddressProvider
    {
        /// <summary>
        /// The part's settings are read on every call, so the results follow the model's current
        /// state.
        /// </summary>
        private readonly IExportCSVModel _model;

        public ExportCSVAddressProvider([NotNull] IExportCSVModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// The body is an iterator, so it runs only when the caller enumerates it, and the flags
        /// are read at that time rather than when GetAddresses is called.
        /// </summary>
        [NotNull]
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // With export switched off nothing is yielded, even though the addresses still exist
            // on the model. The trigger register is the only address that needs no further option.
            if (_model.IsExportCSV)
            {
                yield return _model.TriggerRegisterAddress;
                if (_model.CSVExportLocationType == CSVExportLocationType.RegisterLocation)
                {
                    yield return _model.RegisterLocationAddress;
                }
                if (_model.IsUseSubAddressDirectory)
                {
                    yield return _model.SubDirectoryAddress;
                }
                if (_model.IsUseProgressReg)
                {
                    yield return _model.ExportProgressAddress;
                }
                // A custom file name address needs both the EveryDay (new file) save method and
                // IsCustomFileName.
                if (_model.SaveMethod == HistoryDataSaveMethod.EveryDay && _model.IsCustomFileName)
                {
                    yield return _model.CustomFileNameAddress;
                }
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(FenviDor.Locating.Location parentLocation, Func<IAddress, bool> filter)
        {
            // An empty list, never null, comes back when export is off or nothing matches.
            var addresses = new List<AddressSearchResult>();

            if (!_model.IsExportCSV)
            {
                return addresses;
            }

            // Each matching address goes to AddressUtils.FindAddress together with parentLocation
            // plus that address's frame. That frame is the one ExportCSVLocationManager dequeues
            // to find the address again.
            if (filter(_model.TriggerRegisterAddress))
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.TriggerRegisterAddress, parentLocation.AppendNew(ExportCSVLocationTable.TriggerRegisterAddress), filter));
            }
            if (filter(_model.RegisterLocationAddress) && _model.CSVExportLocationType == CSVExportLocationType.RegisterLocation)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.RegisterLocationAddress, parentLocation.AppendNew(ExportCSVLocationTable.RegisterLocationAddress), filter));
            }
            if (filter(_model.SubDirectoryAddress) && _model.IsUseSubAddressDirectory)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.SubDirectoryAddress, parentLocation.AppendNew(ExportCSVLocationTable.SubDirectoryAddress), filter));
            }
            if (filter(_model.ExportProgressAddress) && _model.IsUseProgressReg)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.ExportProgressAddress, parentLocation.AppendNew(ExportCSVLocationTable.ExportProgressAddress), filter));
            }
            // This uses the same rule as GetAddresses: for example, SaveMethod EveryDay with
            // IsCustomFileName false adds nothing here.
            if (filter(_model.CustomFileNameAddress) && _model.SaveMethod == HistoryDataSaveMethod.EveryDay && _model.IsCustomFileName)
            {
                addresses.AddRange(AddressUtils.FindAddress(_model.CustomFileNameAddress, parentLocation.AppendNew(ExportCSVLocationTable.CustomFileNameAddress), filter));
            }

            return addresses;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // Which address is replaced is decided by the frame in locatingContext as resolved by
            // ExportCSVLocationManager; options then produce the replacement.
            return options.Replace(new ExportCSVLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
