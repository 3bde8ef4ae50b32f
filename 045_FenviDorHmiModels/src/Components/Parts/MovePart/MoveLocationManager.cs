/*
 * Maps tab location frames to a move part's sub-models so a stored location can be resolved to the
 * data it points at. LocatingContext acts as a queue of frames. GetDataCore takes one frame off
 * the front and hands the remaining context to the sub-part's own location manager, which goes on
 * resolving the rest of the path. The frames in MoveLocationTable are the same ones MoveChecker
 * appends when it builds locations.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart
{
    /// <summary>
    /// The frames here identify the move part's five tabs. MoveChecker builds locations from them
    /// and MoveLocationManager compares incoming frames against them, so both sides refer to the
    /// same instances.
    /// </summary>
    public class MoveLocationTable
    {
        public static TabItemLocationFrame MovePartNormalInfo = new TabItemLocationFrame("MovePartNormalInfo");
        public static TabItemLocationFrame IndicatorProperty = new TabItemLocationFrame("IndicatorProperty");
        public static TabItemLocationFrame TagProperty = new TabItemLocationFrame("TagProperty");
        public static TabItemLocationFrame GraphProperty = new TabItemLocationFrame("GraphProperty");
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");
    }

    internal class MoveLocationManager : Locating.LocationManager, Locating.ILocationChecker
    {
        private readonly IMoveModel _model;

        public MoveLocationManager([NotNull] IMoveModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            // Dequeuing consumes the frame, so the sub-manager below only sees the frames that
            // follow it. A frame of any other type becomes null through the "as" cast and falls
            // through to the exception at the end.
            var locationFrame = locatingContext.Dequeue() as TabItemLocationFrame;

            // A matching frame creates a fresh sub-manager over the matching sub-model. Its
            // TryGetData result, which may be false, is returned unchanged.
            if (locationFrame == MoveLocationTable.MovePartNormalInfo)
            {
                var movePartNormalLocationManager =
                    new Normal.MovePartNormalLocationManager(_model.MovePartNormalInfo);
                return movePartNormalLocationManager.TryGetData(locatingContext, getData);
            }
            if (locationFrame == MoveLocationTable.IndicatorProperty)
            {
                var indicatorLocationManager = new Indicator.IndicatorLocationManager(_model.NewIndicator);
                return indicatorLocationManager.TryGetData(locatingContext, getData);
            }
            if (locationFrame == MoveLocationTable.TagProperty)
            {
                var tagLocationManager = new Tag.TagLocationManager(_model.NewTag);
                return tagLocationManager.TryGetData(locatingContext, getData);
            }
            if (locationFrame == MoveLocationTable.GraphProperty)
            {
                var graphPropertyLocationManager = new SwitchPart.GraphProperty.GraphPropertyLocationManager(
                    _model.GraphProperty);
                return graphPropertyLocationManager.TryGetData(locatingContext, getData);
            }
            if (locationFrame == MoveLocationTable.DisplaySettings)
            {
                var displaySettingsWithConditionLocationManager =
                    new DisplaySettingsWithCondition.DisplaySettingsWithConditionLocationManager(
                        _model.DisplaySettings);
                return displaySettingsWithConditionLocationManager.TryGetData(locatingContext, getData);
            }
            // Reached when the frame is not one of the five table entries, including a null frame
            // from the cast above.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        /// <summary>
        /// Delegates to the inherited IsLoactionValid, so this class adds no rules of its own for
        /// whether a location can be resolved.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
