/*
 * Collects the writable addresses held by a control-settings model so they can be listed, searched
 * and replaced. Each method delegates to child providers. The enable condition's
 * ConditionControlAddressProvider is used only when the condition's effective type is Condition,
 * and a NotificationSettingsAddressProvider is used for each of the before and after
 * notifications. FindAddressesCore tags each result with a location built from
 * ControlSettingsDataLocationTable frames, and ReplaceAddressCore uses
 * ControlSettingsDataLocationManager to resolve such a location back to its address.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Hmi.SearchAndReplace.Address;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    public class ControlSettingsDataAddressProvider : AddressProvider
    {
        private readonly IControlSettingsData _model;

        public ControlSettingsDataAddressProvider([NotNull] IControlSettingsData model)
        {
            // Rejecting a null model here lets every later method dereference it without checks.
            _model = model ?? throw new System.ArgumentNullException("model");
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> writableAddressList = new List<IWritableAddress>();
            // Addresses inside a condition that is not in effect are left out, so an unused
            // condition's addresses are neither listed nor searched.
            if (_model.EnableControlSettings.ConditionControl.EffectiveType == Hmi.ConditionControl.EffectiveType.Condition)
            {
                writableAddressList.AddRange(new ConditionControlAddressProvider(_model.EnableControlSettings.ConditionControl).GetAddresses());
            }

            writableAddressList.AddRange(new NotificationSettingsAddressProvider(_model.WrittenBeforeAction).GetAddresses());
            writableAddressList.AddRange(new NotificationSettingsAddressProvider(_model.WrittenAfterAction).GetAddresses());
            return writableAddressList;
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
          FenviDor.Locating.Location parentLocation,
          System.Func<IAddress, bool> filter)
        {
            List<AddressSearchResult> source = new List<AddressSearchResult>();
            // Each child search gets parentLocation extended by the same frame that
            // ControlSettingsDataLocationManager dispatches on, so a found location resolves back
            // to the same child.
            if (_model.EnableControlSettings.ConditionControl.EffectiveType == Hmi.ConditionControl.EffectiveType.Condition)
                source.AddRange(new ConditionControlAddressProvider(_model.EnableControlSettings.ConditionControl).FindAddresses(parentLocation.AppendNew(ControlSettingsDataLocationTable.EnableControlSettings), filter));
            source.AddRange(new NotificationSettingsAddressProvider(_model.WrittenBeforeAction).FindAddresses(parentLocation.AppendNew(ControlSettingsDataLocationTable.WrittenBeforeAction), filter));
            source.AddRange(new NotificationSettingsAddressProvider(_model.WrittenAfterAction).FindAddresses(parentLocation.AppendNew(ControlSettingsDataLocationTable.WrittenAfterAction), filter));
            return source;
        }

        protected override IAddress ReplaceAddressCore(
          Hmi.Locating.LocatingContext locatingContext,
          AddressReplaceOptions options)
        {
            // The location manager walks locatingContext down to the writable address it names,
            // and options.Replace then yields the replacement address.
            return options.Replace(new ControlSettingsDataLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
