/*
 * Lists, searches and replaces the addresses of a bit switch action: its main address and, when
 * present, the addresses of its register trigger condition. It builds on the AddressProvider base
 * class, which calls FindAddressesCore and ReplaceAddressCore.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;

    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.SwitchNew;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;

    public class BitSwitchActionAddressProvider : AddressProvider
    {
        public BitSwitchActionAddressProvider([NotNull] IBitSwitchActionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <summary>
        /// An iterator: nothing runs until it is enumerated. It yields the main address first, then
        /// any trigger addresses.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // The adapter lets the model's INewAddress appear as an IWritableAddress.
            yield return new NewAddressToWriteableAddressAdapter(_model.Address);

            if (_model.SwitchTriggerConditionData != null)
                {
                foreach (IWritableAddress address in new SwitchRegisterTriggerAddressProvider(_model.SwitchTriggerConditionData).GetAddresses())
                {
                    yield return address;
                }
            }
        }

        /// <summary>
        /// The frames appended here, SwitchSettingsLocationTable.Address and
        /// SwitchRegisterTriggerTable.RegisterTrigger, are the only two that
        /// BitSwitchActionLocationManager recognises. This is what allows a found location to be
        /// resolved again in ReplaceAddressCore.
        /// </summary>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation,
            Func<IAddress, bool> filter)
        {
            foreach (var searchResult in AddressUtils.FindAddress(new NewAddressToWriteableAddressAdapter(_model.Address),
                parentLocation.AppendNew(SwitchSettingsLocationTable.Address), filter))
            {
                yield return searchResult;
            }

            // Trigger data is null unless the execution condition is a register trigger, so this
            // section is simply skipped in that case.
            if (_model.SwitchTriggerConditionData != null)
            {
                foreach (var searchResult in new SwitchRegisterTriggerAddressProvider(_model.SwitchTriggerConditionData).FindAddresses(
                        parentLocation.AppendNew(SwitchRegisterTriggerTable.RegisterTrigger), filter))
                {
                    yield return searchResult;
                }
            }
        }

        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location is walked back to a writable address, which is then given to the
            // replace options along with null.
            return options.Replace(new BitSwitchActionLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        #region Fields

        private readonly IBitSwitchActionData _model;

        #endregion
    }
}
