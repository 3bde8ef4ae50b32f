/*
 * Resolves a location path inside a display setting to the data it points at. It consumes one
 * identity frame and recognizes only GraphicsVisibilityCondition. For a Condition visibility type
 * it then hands the rest of the path to GraphicsVisibilityLocationManager over VisibilityInfo.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting
{
    public class DisplaySettingLocationManager : LocationManager
    {
        private readonly IDisplaySettingModel _model;

        public DisplaySettingLocationManager([NotNull] IDisplaySettingModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            // The frame is removed from the context before the comparison, so the nested manager
            // sees only the frames after it.
            var frame = locatingContext.Dequeue<IdentityLocationFrame>();

            if (frame == DisplaySettingLocationTable.GraphicsVisibilityCondition)
            {
                if (_model.VisibilityType == VisibilityType.Condition)
                {
                    var locationManager = new GraphicsVisibilityLocationManager(_model.VisibilityInfo);
                    return locationManager.TryGetData(locatingContext, getData);
                }
                // A path into the condition section of a model whose visibility is not
                // condition-based finds nothing rather than failing.
                return false;
            }

            // Any other frame, ConditionOfDisplay included, is rejected with an exception.
            throw new NotRecognizedLocationFrameException(frame);
        }   
 }
}
