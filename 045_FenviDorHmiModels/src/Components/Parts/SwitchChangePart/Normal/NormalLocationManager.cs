/*
 * Resolves a location path back to one of the addresses of a normal switch-change part.
 * GetDataCore takes the first identity frame from the context and accepts it only when it names an
 * address the model currently uses: a read frame needs the matching switch type, and a write frame
 * also needs IsReadAndWriteAddressDifferent. When that frame is the last one, the address itself
 * is the result. Otherwise the remaining frames go to an AddressLocationManager built for that
 * address. Any other frame raises NotRecognizedLocationFrameException.
 */
using System;
using System.Resources;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using IdentityLocationFrame = FenviDor.Locating.IdentityLocationFrame;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal
{
    internal class NormalLocationManager : LocationManager
    {
        private readonly ISwitchChangeNormalModel _model;

        public NormalLocationManager([Torvoto.Annotations.NotNullAttribute] ISwitchChangeNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(FenviDor.Hmi.Locating.LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) { throw new ArgumentNullException("locatingContext"); }

            // The frame is removed before any check. The later HasFrame tests therefore see only
            // the frames below this part, and an unmatched frame is already consumed when the
            // exception is thrown.
            var identity = locatingContext.Dequeue<IdentityLocationFrame>();

            //如果是ReadBitAddress
            if (identity == SwitchChangeNormalLactionTable.ReadBitAddress && _model.SwitchChangeType == SwitchChangeType.Bit)
            {
                // With no frame left, the path ends at this address: it is passed to getData when
                // a callback is given, and true is returned either way. For example, a context
                // holding only ReadBitAddress, with SwitchChangeType Bit, yields the read bit
                // address.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ReadBitAddress);
                    }
                    return true;
                }
                return new AddressLocationManager(_model.ReadBitAddress).TryGetData<object>(locatingContext, getData);
            }

            //如果是WriteBitAddress
            if (identity == SwitchChangeNormalLactionTable.WriteBitAddress && _model.SwitchChangeType == SwitchChangeType.Bit && _model.IsReadAndWriteAddressDifferent)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.WriteBitAddress);
                    }
                    return true;
                }

                return new AddressLocationManager(_model.WriteBitAddress).TryGetData<object>(locatingContext, getData);
            }

            //如果是ReadWordAddress
            if (identity == SwitchChangeNormalLactionTable.ReadWordAddress && _model.SwitchChangeType == SwitchChangeType.Word)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ReadWordAddress);
                    }
                    return true;
                }

                return new AddressLocationManager(_model.ReadWordAddress).TryGetData<object>(locatingContext, getData);
            }

            //如果是WriteWordAddress
            if (identity == SwitchChangeNormalLactionTable.WriteWordAddress && _model.SwitchChangeType == SwitchChangeType.Word && _model.IsReadAndWriteAddressDifferent)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.WriteWordAddress);
                    }
                    return true;
                }

                return new AddressLocationManager(_model.WriteWordAddress).TryGetData<object>(locatingContext, getData);
            }

            //不认识的定位指示
            throw new NotRecognizedLocationFrameException(identity);
        }
    }
}
