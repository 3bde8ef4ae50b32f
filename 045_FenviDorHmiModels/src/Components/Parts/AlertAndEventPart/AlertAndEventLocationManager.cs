/*
 * Resolves a location path inside an alert-and-event component to the data at its end. GetDataCore
 * takes the first frame off the locating context and picks a section's location manager by
 * matching that frame against the tab frames of AlertAndEventLocationTable. It then hands the rest
 * of the context to that manager. AlertAndEventAddressProvider uses this to find the address that
 * a replacement targets.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart
{
    public class AlertAndEventLocationManager : LocationManager, ILocationChecker
    {
        private readonly IAlertAndEventModel _model;

        public AlertAndEventLocationManager([NotNull] IAlertAndEventModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // The frame is removed from the context before dispatch, so the child manager starts
            // at the next frame. A frame that is not a TabItemLocationFrame becomes null here and
            // falls through to the exception.
            var locatingFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (locatingFrame != null)
            {
                // Each table property returns a new instance, so these matches depend on how
                // TabItemLocationFrame defines ==.
                if (locatingFrame == AlertAndEventLocationTable.NormalInfo)
                {
                    return new AlertAndEventNormalLocationManager(_model.NormalInfo).TryGetData(locatingContext, getData);
                }
                // A QueryInfo frame is accepted only when the alarm category is not History;
                // otherwise it ends in the exception below.
                if (locatingFrame == AlertAndEventLocationTable.QueryInfo && _model.NormalInfo.AlarmCategory != AlarmCategory.History)
                {
                    return new AlertAndEventQueryLocationManager(_model.QueryInfo).TryGetData(locatingContext, getData);
                }
                if (locatingFrame == AlertAndEventLocationTable.DisplaySetting)
                {
                    return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
                }
                if (locatingFrame == AlertAndEventLocationTable.TableDrawing)
                {
                    return new PrinttingSettingLocationManager(_model.TableDrawing.PrinttingSettingInfo).TryGetData(locatingContext, getData);
                }
            }
            throw new NotRecognizedLocationFrameException(locatingFrame);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
