/*
 * Resolves a locating path inside an output-settings model to its output address. The first frame
 * must be OutputAddress. If that is the last frame, the address adapter itself is the result;
 * otherwise the remaining frames go to an AddressLocationManager built around that adapter.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.OutputSettings
{
    public class OutputSettingsLocationManager : LocationManager
    {
        private readonly IOutputSettingsData _model;
        public OutputSettingsLocationManager([NotNull]IOutputSettingsData model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext,
            Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeuing consumes the first frame, so only the rest of the context is seen by the
            // nested address manager.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            
            if (locationFrame == OutputSettingsLocationTable.OutputAddress)
            {
                // Disabled output or a missing usage block means the path resolves to nothing
                // rather than throwing.
                if (_model.UseOutput == false || _model.Usage == null) return false;

                if (locatingContext.HasFrame == false)
                {
                    // With no callback, the call only reports that the address exists.
                    if (getData != null)
                    {
                        getData(new NewAddressToWriteableAddressAdapter(_model.Usage.OutputAddress));
                    }
                    return true;
                }
                else
                {
                    var adapter = new NewAddressToWriteableAddressAdapter(_model.Usage.OutputAddress);
                    var manager = new AddressLocationManager(adapter);

                    return manager.TryGetData(locatingContext, getData);
                }
            }
            else
            {
                throw new NotRecognizedLocationFrameException(locationFrame);
            }
        }
    }
}
