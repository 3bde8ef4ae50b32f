/*
 * Collects, searches and replaces the writable addresses in a display-settings model that has
 * optional output settings and a required condition control, by handing each part to its own
 * address provider. Output-settings addresses come first, and only when CanOutputSettings is true;
 * condition-control addresses always follow. FindAddressesCore appends a frame from
 * DisplaySettingsWithoutPositionLocationTable to the parent location for each part.
 * ReplaceAddressCore hands the locating context to DisplaySettingsWithoutPositionLocationManager,
 * which reads those same frames back, so the frames used in both places must stay in step.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition
{
    using System;
    using System.Collections.Generic;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Locating;
    using FenviDor.Locating;
    using Address;
    using FenviDor.Hmi.Models.Components.Common.ConditionControl;
    using FenviDor.Hmi.Models.Components.Common.OutputSettings;

    public class DisplaySettingsWithoutPositionAddressProvider : AddressProvider
    {
        private readonly IDisplaySettingsWithoutPositionData _model;

        public DisplaySettingsWithoutPositionAddressProvider(
             [NotNull] IDisplaySettingsWithoutPositionData model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this._model = model;
        }

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // OutputSettings can be null when the flag is false, so the flag is tested before the
            // model is touched. Because the method uses yield, the model is read only when the
            // caller enumerates, not when the method is called.
            if (_model.CanOutputSettings)
            {
                foreach (var address in new OutputSettingsAddressProvider(_model.OutputSettings).GetAddresses())
                {
                    yield return address;
                }
            }

            // Condition control is not guarded, so the model must always hold a non-null
            // ConditionControl.
            foreach (var address in new ConditionControlAddressProvider(_model.ConditionControl).GetAddresses())
            {
                yield return address;
            }
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            Location parentLocation,
            Func<IAddress, bool> filter)
        {
            if (_model.CanOutputSettings)
            {
                // Each result's location ends with the OutputSettings frame, which lets a later
                // replace find its way back into this part.
                foreach (var item in
                    new OutputSettingsAddressProvider(
                            _model.OutputSettings).FindAddresses(
                                parentLocation.AppendNew(
                                    DisplaySettingsWithoutPositionLocationTable.OutputSettings),
                                filter))
                {
                    yield return item;
                }
            }

            foreach (var item in
                new ConditionControlAddressProvider(
                    _model.ConditionControl).FindAddresses(parentLocation.AppendNew(
                        DisplaySettingsWithoutPositionLocationTable.ConditionControl),
                        filter))
            {
                yield return item;
            }
        }

        protected override IAddress ReplaceAddressCore(
            LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            var manager = new DisplaySettingsWithoutPositionLocationManager(this._model);
            // The location manager consumes the context's frames down to the single address, and
            // options.Replace produces the new address from it.
            return options.Replace(manager.GetData<IWritableAddress>(locatingContext));
        }
    }
}
