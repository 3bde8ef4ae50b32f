/*
 * Resolves a location path inside a recipe-transfer switch action to the data it points to.
 * GetDataCore takes one identity frame off the context. For Address or NotifyAddress, if that
 * frame was the last one, it passes an adapter over the address to getData. If more frames remain,
 * it hands them to an AddressLocationManager. NotifyAddress is reported as not found while
 * IsNotifyAddress is false. RecipeId and PlcAddress are accepted only as the final frame, and any
 * other frame throws.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions {
    public class RecipeTransferSwitchActionLocationManager : LocationManager {
        private readonly IRecipeTransferSwitchActionData _model;

        public RecipeTransferSwitchActionLocationManager([NotNull] IRecipeTransferSwitchActionData model) {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }
        
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null) {
            if (locatingContext == null) {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes the frame, so the HasFrame checks below ask only whether any frames
            // remain after it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == SwitchSettingsLocationTable.Address) {
                if (!locatingContext.HasFrame) {
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.Address));
                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.Address)).TryGetData(locatingContext, getData);
            }
            if (frame == SwitchSettingsLocationTable.NotifyAddress) {
                // A disabled notify address is not resolvable, so this returns false instead of
                // using NotifyAddress.
                if (!_model.IsNotifyAddress) {
                    return false;
                }
                if (!locatingContext.HasFrame) {
                    getData?.Invoke(new NewAddressToWriteableAddressAdapter(_model.NotifyAddress));
                    return true;
                }

                return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.NotifyAddress)).TryGetData(locatingContext, getData);
            }
            // RecipeId and PlcAddress are the locations where the checker reports its errors.
            // Returning true confirms that they exist, and getData is not called for them.
            if (frame == SwitchSettingsLocationTable.RecipeId && !locatingContext.HasFrame) {
                return true;
            }
            if (frame == SwitchSettingsLocationTable.PlcAddress && !locatingContext.HasFrame) {
                return true;
            }
            // This is also reached when RecipeId or PlcAddress is followed by further frames.
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
