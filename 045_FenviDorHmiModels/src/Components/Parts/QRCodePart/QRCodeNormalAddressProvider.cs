/*
 * Lists, searches and replaces the two addresses of a QR code part's basic section, Address and
 * TriggerAddress. Searches tag each address with its own identity frame from QRCodeLocationTable.
 * Replacement resolves such a location back to the address through QRCodeNormalLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
    public class QRCodeNormalAddressProvider : AddressProvider
    {
        private readonly IQRCodeNormalModel _model;

        public QRCodeNormalAddressProvider([NotNull] IQRCodeNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // This is an iterator, so the model is read only when the result is enumerated,
            // yielding Address first and then TriggerAddress.
            yield return _model.Address;
            yield return _model.TriggerAddress;
            
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore([NotNull] Location parentLocation,
            Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();
            // Each address is searched under its own identity frame, so a hit's location names
            // exactly one of the two fields.
            results.AddRange(AddressUtils.FindAddress(_model.Address, parentLocation.AppendNew(QRCodeLocationTable.Address), filter));
            results.AddRange(AddressUtils.FindAddress(_model.TriggerAddress, parentLocation.AppendNew(QRCodeLocationTable.TriggerAddress), filter));
            return results;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The locating context still holds the identity frame after the section tab, which the
            // location manager uses to pick Address or TriggerAddress before the options replace
            // it.
            var resultAddress = new QRCodeNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext);
            return options.Replace(resultAddress);

        }



    }
}
