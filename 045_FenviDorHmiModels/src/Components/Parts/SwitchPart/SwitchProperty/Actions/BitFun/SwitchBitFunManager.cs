/*
 * Resolves a location path within a bit-function action. The first frame must be Address, and any
 * deeper frames are resolved inside that address.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun
{
    public class SwitchBitFunManager:LocationManager
    {
        private readonly ISwitchBitFuncModel _model;

        public SwitchBitFunManager([NotNull]ISwitchBitFuncModel model)
        {
            if(model==null)throw new System.ArgumentNullException(nameof(model));
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData=null)
        {
            if(locatingContext==null)throw new System.ArgumentNullException(nameof(locatingContext));
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if(locationFrame== SwitchBitFunLocationTable.Address)
            {
                // With no frames left, the address itself is the target: it is given to getData
                // when one is supplied, and true is returned either way.
                if(!locatingContext.HasFrame)
                {
                    if(getData!=null)getData(_model.Address);
                    return true;
                }
                // Remaining frames point into the address, so the same context, with Address
                // already dequeued, goes on to AddressLocationManager.
                return new AddressLocationManager(_model.Address).TryGetData<object>(locatingContext,getData);
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
