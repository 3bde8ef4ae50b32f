using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.ModeBox;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal
{
    /// <summary>
    /// Provides DataBlockNormalModel address.
    /// </summary>
    internal class DataBlockNormaAddressProvider : AddressProvider
    {
        private readonly IDataBlockNormalModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataBlockNormaAddressProvider" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="ArgumentNullException">model is null.</exception>
        public DataBlockNormaAddressProvider([NotNull] IDataBlockNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Gets the addresses of the specified model.
        /// </summary>
        /// <returns>Addresses are derived from the model.</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Addresses are listed only for features whose flag is on, so disabled features are
            // neither reported nor checked. The order is stop, clear, mode box, cursor, then zoom.
            var result = new List<IWritableAddress>();
            if (_model.IsStopControl)
            {
                result.Add(_model.StopControl);
            }
            if (_model.IsClearControl)
            {
                result.Add(_model.ClearControl);
            }
            // The mode box addresses are always included; which of them are active is decided by
            // ModeBoxAddressProvider, not by a flag here.
            result.AddRange(new ModeBoxAddressProvider(_model.ModeBoxInfo).GetAddresses());
            if (_model.IsUseCursor)
            {
                // Both cursor addresses depend on the single IsUseCursor flag, so they are always
                // added or left out together.
                result.Add(_model.CursorDataArea);
                result.Add(_model.CursorVisibility);
            }
            // The zoom address needs both IsUseZoom and IsRegisterControlZoom to be on. This must
            // match FindAddressesCore, but the location manager tests only IsRegisterControlZoom.
            if (_model.IsUseZoom && _model.IsRegisterControlZoom)
            {
                result.Add(_model.RegisterControlZoom);
            }
            return result;
        }

        /// <summary>
        /// Finds the addresses with the filter of the specified model.
        /// </summary>
        /// <param name="parentLocation">The parent location.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>Addresses were found.</returns>
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            // The flag checks here must stay in step with GetAddresses; otherwise search results
            // would point at addresses that listing leaves out.
            var result = new List<AddressSearchResult>();
            if (_model.IsStopControl)
            {
                // Each address is given its own frame from DataBlockNormalLocationTable, so a
                // result's location can later be resolved by DataBlockNormalLocationManager.
                result.AddRange(AddressUtils.FindAddress(_model.StopControl, parentLocation.AppendNew(DataBlockNormalLocationTable.StopControl), filter));
            }
            if (_model.IsClearControl)
            {
                result.AddRange(AddressUtils.FindAddress(_model.ClearControl, parentLocation.AppendNew(DataBlockNormalLocationTable.ClearControl), filter));
            }
            // The mode box frame is added as a parent, and ModeBoxAddressProvider appends its own
            // frames beneath it.
            result.AddRange(new ModeBoxAddressProvider(_model.ModeBoxInfo).FindAddresses(parentLocation.AppendNew(DataBlockNormalLocationTable.ModeBoxInfo), filter));
            if (_model.IsUseCursor)
            {
                result.AddRange(AddressUtils.FindAddress(_model.CursorDataArea, parentLocation.AppendNew(DataBlockNormalLocationTable.CursorDataArea), filter));
                result.AddRange(AddressUtils.FindAddress(_model.CursorVisibility, parentLocation.AppendNew(DataBlockNormalLocationTable.CursorVisibility), filter));
            }
            if (_model.IsUseZoom && _model.IsRegisterControlZoom)
            {
                result.AddRange(AddressUtils.FindAddress(_model.RegisterControlZoom, parentLocation.AppendNew(DataBlockNormalLocationTable.RegisterControlZoom), filter));
            }
            return result;
        }

        /// <summary>
        /// Replaces the addresses of the specified model.
        /// </summary>
        /// <param name="locatingContext">The locating context.</param>
        /// <param name="options">The replace options.</param>
        /// <returns>Query or set replaced address.</returns>
        protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location is resolved to the stored address object, and options.Replace decides
            // what replaces it. The flags are checked again in the location manager, so a disabled
            // feature does not resolve to an address.
            return options.Replace(new DataBlockNormalLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
    }
}
