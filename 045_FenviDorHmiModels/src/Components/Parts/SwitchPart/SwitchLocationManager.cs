/*
 * Resolves a locating request on a switch model. It takes the next frame from the context and
 * matches it against the tab frames in SwitchLocationTable. It then hands the rest of the context
 * to a location manager built for the matching sub-model. Each child manager is created per call
 * from the model given to the constructor, so nothing is kept between calls. A frame that matches
 * no branch ends in NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public class SwitchLocationManager : LocationManager, ILocationChecker
    {
        readonly ISwitchModel _model;

        public SwitchLocationManager([NotNull] ISwitchModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            _model = model;
        }


        /// <summary>
        /// Delegates to the inherited IsLoactionValid check with the same context.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }


        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) { throw new ArgumentNullException("locatingContext"); }

            // Dequeue consumes the tab frame, so the child manager only sees the frames below it;
            // a frame of another type becomes null through the as cast.
            var locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (locationFrame == SwitchLocationTable.SwitchProperty)
            {
                return new Components.Parts.SwitchNew.SwitchSettingsLocationManager(_model.SwitchSettings).TryGetData(locatingContext, getData);
            }
            if (locationFrame == SwitchLocationTable.Indicator)
            {
                return new IndicatorLocationManager(_model.NewIndicator).TryGetData(locatingContext, getData);
            }
            if (locationFrame == SwitchLocationTable.Graph)
            {
                return new GraphProperty.GraphPropertyLocationManager(_model.GraphProperty).TryGetData(locatingContext, getData);
            }
            if (locationFrame == SwitchLocationTable.TagProperty)
            {
                return new TagLocationManager(_model.NewTag).TryGetData(locatingContext, getData);
            }
            if (locationFrame == SwitchLocationTable.ControlSettings)
            {
                // When UseSwitch is false this branch returns nothing and control falls through to
                // the exception below, so the control settings tab cannot be located.
                if (_model.SwitchSettings.UseSwitch)
                {
                    return new ControlSetting.ControlSettingsPropertyLocationManager(_model.ControlSettingsProperty).TryGetData(locatingContext, getData);
                }
            }
            else if (locationFrame == SwitchLocationTable.DisplaySetting)
            {
                return new DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
            }

            else if (locationFrame == SwitchLocationTable.DynamicGraphInfo)
            {
                return new Graphicses.DynamicGraph.DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
            }

            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
