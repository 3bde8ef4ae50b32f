/*
 * Exposes the addresses of an auto-calculate operation by handing every request to a
 * ManualCaculateOperationAddressProvider built over the model's ManualCaculate child, so this type
 * adds no addresses of its own. Enumeration passes straight through. Search prefixes the parent
 * location with the ManualCaculate frame so results carry the full path. Replacement resolves its
 * target through AutoCaculateOperationLocationManager, which expects that same frame first.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions
{
    public class AutoCaculateOperationAddressProvider : AddressProvider
    {
        private readonly IAutoCaculateOperationData _model;
        /// <summary>
        /// Not used here; only passed on to the manual-calculate provider on each call.
        /// </summary>
        private readonly SwitchWordFuncType _funcType;

        public AutoCaculateOperationAddressProvider([NotNull] IAutoCaculateOperationData model, SwitchWordFuncType funcType)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
            this._funcType = funcType;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // A new child provider is built on every call, so it always reads the model's current
            // ManualCaculate rather than a cached one.
            foreach (var address in new ManualCaculateOperationAddressProvider(this._model.ManualCaculate, this._funcType).GetAddresses())
                yield return address;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // The appended frame must match what AutoCaculateOperationLocationManager dequeues;
            // otherwise locating a found result for replacement throws
            // NotRecognizedLocationFrameException.
            foreach (var result in new ManualCaculateOperationAddressProvider(this._model.ManualCaculate, this._funcType)
                .FindAddresses(parentLocation.AppendNew(WordSwitchActionLocationTable.ManualCaculate), filter))
                yield return result;
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The context is walked down to a writable address, and options.Replace decides the
            // replacement and returns it.
            return options.Replace(
                new AutoCaculateOperationLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
