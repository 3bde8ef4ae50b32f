/*
 * Collects, searches and replaces the writable addresses of a database-operation part by handing
 * the work to its GUI import and GUI export sub-providers. A fresh sub-provider is built over the
 * shared model on every call, so results always reflect the model's current import and export
 * settings. Replacement does not go through the sub-providers; it resolves the target address from
 * the locating context through the location manager.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.DbOperation
{
    public class DbOperationAddressProvider : AddressProvider
    {
        private readonly IDbOperation _model;

        public DbOperationAddressProvider(IDbOperation model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            // Import addresses come first, then export addresses; no filtering or de-duplication
            // is applied here.
            result.AddRange(new GuiImportAddressProvider(_model.GuiImport).GetAddresses());
            result.AddRange(new GuiExportAddressProvider(_model.GuiExport).GetAddresses());
            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var retVal = new List<AddressSearchResult>();
            // Search runs export before import, the reverse of GetAddresses, and each sub-search
            // is rooted under its own child frame so results can be located again later.
            retVal.AddRange(new GuiExportAddressProvider(_model.GuiExport).FindAddresses(
                parentLocation.AppendNew(DbOperationLocationTable.GuiExport), filter));

            retVal.AddRange(new GuiImportAddressProvider(_model.GuiImport).FindAddresses(
                parentLocation.AppendNew(DbOperationLocationTable.GuiImport), filter));
            return retVal;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The location manager walks the remaining frames of the context to the stored
            // address, and the options decide what replaces it.
            return options.Replace(new DbOperationLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
