/*
 * Exposes the addresses of a GUI import model to address listing, search and replace. GetAddresses
 * and FindAddressesCore read the model's flags the same way: nothing when UseImport is off,
 * trigger and path when it is on, and progress only when UseProgress is also on. Each INewAddress
 * is wrapped in NewAddressToWriteableAddressAdapter to fit the IWritableAddress contract. Search
 * results are tagged with a child location from GuiImportLocationTable. Replacement instead
 * locates its target through GuiImportLocationManager and passes it to the replace options.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiImport
{
    public class GuiImportAddressProvider : AddressProvider
    {
        private readonly IGuiImport _model;

        /// <summary>
        /// Later calls read the model's flags and addresses when they run, not values captured
        /// here.
        /// </summary>
        public GuiImportAddressProvider(IGuiImport model)
        {
            if(model==null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();
            if (_model.UseImport)
            {
                result.Add(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
                result.Add(new NewAddressToWriteableAddressAdapter(_model.PathAddress));
                if (_model.UseProgress)
                    result.Add(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress));
            }

            return result;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var result = new List<AddressSearchResult>();
            // The null check comes before any model access, so a null parent throws even when
            // import is off and there is nothing to search.
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            if (_model.UseImport)
            {
                result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress), parentLocation.AppendNew(GuiImportLocationTable.TriggerAddress), filter));
                result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.PathAddress), parentLocation.AppendNew(GuiImportLocationTable.PathAddress), filter));
                if (_model.UseProgress)
                    result.AddRange(AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress), parentLocation.AppendNew(GuiImportLocationTable.ProgressAddress), filter));
            }

            return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // A new location manager is built on every call; the address it locates from the
            // context goes to options.Replace, and that result is returned.
            return options.Replace(new GuiImportLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
