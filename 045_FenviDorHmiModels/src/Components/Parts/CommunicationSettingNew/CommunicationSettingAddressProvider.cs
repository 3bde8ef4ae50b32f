/*
 * Lists, searches and replaces the writable addresses held by a communication setting, and all of
 * them come from its condition control. When IsSameDisplaySetting is true, listing and searching
 * yield nothing. Otherwise both hand the work to a ConditionControlAddressProvider built on the
 * model's condition control. Replacement instead resolves its target through
 * CommunicationSettingLocationManager, so the path that search builds and the path that replace
 * walks must agree.
 */
#region

using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew
{
    public class CommunicationSettingAddressProvider : AddressProvider
    {
        private readonly ICommunicationSettingData _model;

        public CommunicationSettingAddressProvider([NotNull] ICommunicationSettingData model)
        {
            _model = model ?? throw new System.ArgumentNullException(nameof (model));
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Both methods are iterators, so IsSameDisplaySetting is read when the caller
            // enumerates the result, not when the method is called.
            if (!_model.IsSameDisplaySetting)
            {
                foreach (IWritableAddress address in new ConditionControlAddressProvider(_model.ConditionControl).GetAddresses())
                    yield return address;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation,
            System.Func<IAddress, bool> filter)
        {
            if (!_model.IsSameDisplaySetting)
            {
                // Search results are placed under the ConditionControl frame, which is the frame
                // the location manager expects first when a replace walks the path back.
                foreach (AddressSearchResult address in new ConditionControlAddressProvider(_model.ConditionControl).FindAddresses(parentLocation.AppendNew(
                    CommunicationSettingLocationTable.ConditionControl), filter))
                    yield return address;
            }
        }

        protected override IAddress ReplaceAddressCore(
            LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // The locating context is resolved to the address it points at, and options.Replace
            // returns the address that takes its place.
            return options.Replace(new CommunicationSettingLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
