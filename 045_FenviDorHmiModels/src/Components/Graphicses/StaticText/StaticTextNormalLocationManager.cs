/*
 * Resolves locations inside a static text's normal settings. It handles only the
 * StringTableContent frame, and any other first frame throws NotRecognizedLocationFrameException.
 * StaticTextNormalAddressProvider uses it to find the address to replace.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public class StaticTextNormalLocationManager : LocationManager
    {
        private readonly IStaticTextNormalModel _model;

        public StaticTextNormalLocationManager([NotNull] IStaticTextNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore([NotNull]LocatingContext locatingContext,Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == StaticTextLocationTable.Normal.StringTableContent)
            {
                // Only a variable string id has an address to locate; for a constant id the path
                // is not located and false is returned.
                if (_model.StringIdType == VariableType.Variable)
                {
                    // When StringTableContent is the last frame, the address itself is the result.
                    // Deeper frames are passed on to AddressLocationManager to locate inside the
                    // address.
                    if (!locatingContext.HasFrame)
                    { 
                        if (getData != null)
                        {
                            getData.Invoke(_model.SelectedStringIdAddress);
                        }

                        return true;
                    }
                
                    return new AddressLocationManager(_model.SelectedStringIdAddress).TryGetData(
                        locatingContext,
                        getData);
                }

                return false;
            }

            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
