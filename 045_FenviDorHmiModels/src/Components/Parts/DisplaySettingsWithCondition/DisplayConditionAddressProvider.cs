/*
 * Collects the writable addresses of a conditional display-settings model by handing its Settings
 * part to a DisplaySettingsWithoutPositionAddressProvider for listing and searching. Replacement
 * works differently: a DisplaySettingsWithConditionLocationManager is built on the whole model and
 * follows the locating context to the stored address. A location returned by the search can later
 * come back here as that context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    /// 表示条件付き表示設定アドレスプロバイダーを格納します。
    /// </summary>
    internal class DisplayConditionAddressProvider : AddressProvider
    {
        private readonly IDisplaySettingsWithConditionModel _model;

        /// <summary>
        /// 表示条件付き表示設定アドレスプロバイダークラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="model"></param>
        public DisplayConditionAddressProvider([NotNull]IDisplaySettingsWithConditionModel model)
        {
            // Rejecting a null model at construction lets every later method read _model without
            // checking it; a null argument throws ArgumentNullException at once.
            _model = model ?? throw new ArgumentNullException("model");
        }


        /// <inheritdoc />
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Without Settings there is nothing to list, so an empty sequence is returned and no
            // child provider is created.
            if (_model.Settings != null)
                return new DisplaySettingsWithoutPositionAddressProvider(_model.Settings).GetAddresses();

            return Enumerable.Empty<IWritableAddress>();
        }

        /// <inheritdoc />
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            foreach (var targetAddress in new DisplaySettingsWithoutPositionAddressProvider(_model.Settings).FindAddresses(parentLocation, filter))
                yield return targetAddress;
        }

        /// <inheritdoc />
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var addressManager = new DisplaySettingsWithConditionLocationManager(_model);
            // The address found at the context's location is passed to options.Replace along with
            // null, and whatever options.Replace returns becomes the result.
            return options.Replace(addressManager.GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
