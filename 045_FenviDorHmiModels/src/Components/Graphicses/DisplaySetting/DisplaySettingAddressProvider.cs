/*
 * Exposes the writable addresses held by a display setting so they can be listed, searched and
 * replaced. Addresses exist only when the visibility type is Condition. In that case each
 * operation hands off to GraphicsVisibilityAddressProvider over the model's VisibilityInfo;
 * otherwise nothing is produced. Search results are placed under the GraphicsVisibilityCondition
 * frame, the same frame DisplaySettingLocationManager dequeues, so a found location can be passed
 * back to ReplaceAddressCore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting
{
    internal class DisplaySettingAddressProvider : AddressProvider
    {
        public DisplaySettingAddressProvider([NotNull] IDisplaySettingModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Any other visibility type gives an empty sequence, not null, so callers can enumerate
        /// the result directly.
        /// </summary>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            if (_model.VisibilityType == VisibilityType.Condition)
            {
                return new GraphicsVisibilityAddressProvider(_model.VisibilityInfo).GetAddresses();
            }

            return Enumerable.Empty<IWritableAddress>();
        }

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var results = new List<AddressSearchResult>();

            if (_model.VisibilityType == VisibilityType.Condition)
            {
                // The appended frame must stay in step with
                // DisplaySettingLocationManager.GetDataCore, which dequeues exactly this frame
                // before delegating to the visibility location manager.
                results.AddRange(
                                new GraphicsVisibilityAddressProvider(_model.VisibilityInfo).
                                    FindAddresses(parentLocation.AppendNew(
                                                             DisplaySettingLocationTable.GraphicsVisibilityCondition), filter));

            }
         
            return results;
        }

        /// <summary>
        /// Resolves the current address at the location through DisplaySettingLocationManager, then
        /// lets the options produce the replacement; the second argument to Replace is passed as
        /// null.
        /// </summary>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            return
                options.Replace(new DisplaySettingLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
        }

        private readonly IDisplaySettingModel _model;
    }
}
