/*
 * Exposes the normal operate-log view's writable addresses by delegating all of them to a
 * BrowserModeAddressProvider built over the model's BrowseMode. It replaces an address by
 * resolving its location through OperateLogNormalLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal
{
    public class OperateLogNormalAddressProvider : AddressProvider
    {
        private readonly IOperateLogNormalModel _model;

        public OperateLogNormalAddressProvider([NotNull] IOperateLogNormalModel model)
        {
            // A null model is rejected here, so every later member can read _model.BrowseMode
            // without a check.
            _model = model ?? throw new ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // This is an iterator method: the provider is created and BrowseMode is read only when
            // the caller starts enumerating, not when GetAddresses is called.
            foreach (var address in new BrowserModeAddressProvider(_model.BrowseMode).GetAddresses())
            {
                yield return address;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var list = new List<AddressSearchResult>();
            // Each result's location is the parent location extended by the BrowseMode frame, so
            // the results point into the browse-mode sub-part.
            list.AddRange(new BrowserModeAddressProvider(_model.BrowseMode).FindAddresses(
                parentLocation.AppendNew(OperateLogNormalLocationTable.BrowseMode), filter));

            return list;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager resolves the context to the current address, and
            // options.Replace supplies the address that is returned.
            return
                options.Replace(
                    new OperateLogNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
