/*
 * Resolves location frames under a switch-change word control to the data they point at.
 * GetDataCore takes the next IdentityLocationFrame from the context and handles LableResource and
 * ErrorAddress, both only when the text source is not TextLib. A resolved frame hands its value to
 * the optional getData callback and returns true. For ErrorAddress, remaining frames are passed to
 * an AddressLocationManager for the error address, and any other frame raises
 * NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word
{
    /// <summary>
    /// 控件位置框架的管理器。
    /// </summary>
    public class SwitchChangeWordLocationManager:LocationManager
    {
        private readonly ISwitchChangeWordModel _model;

        /// <summary>
        /// 初始化 SwitchChangeWordLocationManager 类的新实例。
        /// </summary>
        public SwitchChangeWordLocationManager([NotNull]ISwitchChangeWordModel model)
        {
            if (model==null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// 尝试根据位置上下文获取相应的数据。
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext,Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeue consumes the frame, so a nested manager only sees the frames that follow it.
            var frame=locatingContext.Dequeue<IdentityLocationFrame>();

            // Frames are matched against the static instances in SwitchChangeWordLocationTable.
            if (frame==SwitchChangeWordLocationTable.LableResource)
            {
                if (_model.SwitchChangeTextSourceUsingType==SwitchChangeTextSourceUsingType.TextLib)
                {
                    // The LableResource frame resolves only when the source is not TextLib; then
                    // the callback receives TextLibId.
                    return false;
                }

                if(getData!=null)
                {
                     getData(_model.TextLibId);
                }

                return true;
            }

            if (frame == SwitchChangeWordLocationTable.ErrorAddress)
            {
                // The error address applies only when the source is not TextLib and error notice
                // is on; otherwise the frame does not resolve.
                if (_model.SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib)
                {
                    return false;
                }

                if(!_model.IsErrorNotice)
                {
                    return false;
                }

                // With no frames left the location ends at the error address itself, so the whole
                // address is handed to the callback.
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(_model.ErrorAddress);
                    }

                    return true;
                }

                 // Deeper frames describe parts of the address, so resolution continues in an
                 // AddressLocationManager built for ErrorAddress.
                 return new AddressLocationManager(_model.ErrorAddress).TryGetData(locatingContext, getData);
            }
          
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
