/*
 * Resolves location paths within a graphic's condition setting. A path must start with the
 * GraphicsConditionSetting frame, and the next frame selects the bit address, the word address or
 * the word condition. An address is reachable only when the model's ConditionModel matches its
 * kind. If frames remain after it, they go to AddressLocationManager to reach a part of that
 * address. For example, [GraphicsConditionSetting, wordConditionAddress] with ConditionModel set
 * to Word hands WordAddressInfo to getData and returns true, while the same path under Bit returns
 * false.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting{
    public class GraphicsConditionLocationManager:LocationManager{
        private readonly IGraphicsConditionModel _model;
        /// <inheritdoc />
        public GraphicsConditionLocationManager([NotNull] IGraphicsConditionModel model){
            if (model == null){
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null){
            // The first frame is mandatory; a different identity throws rather than returning
            // false.
            IdentityLocationFrame locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame != GraphicsConditionLocationTable.GraphicsConditionSetting){
                throw new NotRecognizedLocationFrameException(locationFrame);
            }

            var objLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (objLocationFrame == GraphicsConditionLocationTable.BitConditionAddress){
                if (_model.ConditionModel == AddressType.Bit){
                    // With no frames left, the whole bit address is the target; otherwise the
                    // remaining frames pick a part of it.
                    if (!locatingContext.HasFrame){

                        getData?.Invoke(_model.BitAddressInfo);
                        return true;
                    }

                    AddressLocationManager addressLocationManager = new AddressLocationManager(_model.BitAddressInfo);
                    return addressLocationManager.TryGetData(locatingContext, getData);
                }

                // A bit address path while the condition kind is not Bit resolves to nothing
                // rather than throwing.
                return false;
            }

            if (objLocationFrame == GraphicsConditionLocationTable.WordConditionAddress){
                if (_model.ConditionModel == AddressType.Word){
                    if (!locatingContext.HasFrame){
                        getData?.Invoke(_model.WordAddressInfo);
                        return true;
                    }

                    AddressLocationManager addressLocationManager = new AddressLocationManager(_model.WordAddressInfo);
                    return addressLocationManager.TryGetData(locatingContext, getData);
                }

                return false;
            }

            if (objLocationFrame == GraphicsConditionLocationTable.WordCondition){
                // The word condition is passed on without checking ConditionModel, so it resolves
                // under either condition kind.
                return new WordConditionLocationManager(_model.ConditionValue).TryGetData(locatingContext, getData);
            }

            else{
                throw new NotRecognizedLocationFrameException(objLocationFrame);
            }
        }
    }
}
