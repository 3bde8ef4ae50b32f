/*
 * Resolves a location inside an elbow component. It takes the first frame of a LocatingContext,
 * picks the part that frame names and passes the rest of the context to that part's location
 * manager. Only the three ElbowLocationTable frames are accepted, the same ones the elbow address
 * provider and checker append.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ElbowPart
{
    /// <summary>
    /// エルボのロケーションマネージャーを格納します。
    /// </summary>
    public class ElbowLocationManager : LocationManager, ILocationChecker
    {
        private readonly IElbowComponentModel _model;

        /// <summary>
        /// エルボロケーションマネージャークラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="model"></param>
        public ElbowLocationManager([NotNull]IElbowComponentModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <inheritdoc />
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the child manager starts at the next one; a frame
            // that is not a TabItemLocationFrame becomes null here and matches none of the tests
            // below.
            var frame = locatingContext.Dequeue() as TabItemLocationFrame;

            // Frames are compared with the shared static instances in ElbowLocationTable; the
            // child's TryGetData result and the getData callback pass straight through.
            if (frame == ElbowLocationTable.GraphicsesProperty)
                return new GraphPropertyLocationManager(_model.GraphicsesProperty).TryGetData(locatingContext, getData);
            if (frame == ElbowLocationTable.DynamicGraphInfo)
                return new DynamicGraphLocationManager(_model.DynamicGraphInfo).TryGetData(locatingContext, getData);
            if (frame == ElbowLocationTable.DisplaySettings)
                return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);


            // Any other frame, null included, raises NotRecognizedLocationFrameException rather
            // than returning false.
            throw new NotRecognizedLocationFrameException(frame);
        }


        /// <inheritdoc />
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Whether the context can be located is decided entirely by the base class's
            // IsLoactionValid.
            return IsLoactionValid(locatingContext);
        }
    }
}
