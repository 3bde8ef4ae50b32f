/*
 * Resolves a location path inside a polygon model to the object it names. GetDataCore reads the
 * next frame and either hands the remaining context to the manager of the matching part or answers
 * itself for the component comment; an unrecognised frame throws
 * NotRecognizedLocationFrameException. Path validity is not dispatched here but left to the
 * inherited IsLoactionValid.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Polygon;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Polygon
{
    /// <summary>
    ///     用来让多边形基本数据模型进行定位。
    /// </summary>
    public class PolygonLocationManager : LocationManager, ILocationChecker
    {
        /// <summary>
        /// Polygon the frames are resolved against; never null.
        /// </summary>
        private readonly IPolygonModel _model;

        /// <summary>
        ///     初始化一个 PolygonLocationManager 类的新实例。
        /// </summary>
        /// <param name="model">多边形模型。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model" /> 为 null。</exception>
        public PolygonLocationManager([NotNull] IPolygonModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        /// <summary>
        ///     返回一个值，该值指示此实例是否可以定位。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <returns>如果此实例可以定位，则为 true；否则为 false。</returns>
        public bool CanLocate(LocatingContext locatingContext)
        {
            // Unlike LineLocationManager, no per-frame dispatch happens here; the answer comes
            // entirely from the inherited check.
            return IsLoactionValid(locatingContext);
        }

        /// <summary>
        ///     检查是否能够根据当前的定位位置能够得到数据。
        /// </summary>
        /// <param name="locatingContext">定位上下文。</param>
        /// <param name="getData">回调方法。</param>
        /// <returns>若成功得到数据则返回 true，否则返回 false。</returns>
        /// <exception cref="ArgumentNullException">locatingContext 为 null。</exception>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // The frame is removed from the context, so the part manager resolves only what
            // follows it.
            var location = locatingContext.Dequeue();
            var frame = location as TabItemLocationFrame;
            if (frame != null)
            {
                if (frame == PolygonLocationTable.DynamicGraph)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraph).TryGetData(locatingContext, getData);
                }
                if (frame == PolygonLocationTable.Lamp)
                {
                    // The lamp part is resolved by the closed-graph manager, matching the provider
                    // and checker used for polygons.
                    return new LampForClosedLocationManager(_model.Lamp).TryGetData(locatingContext, getData);
                }
                if (frame == PolygonLocationTable.DisplayInfo)
                {
                    return new DisplaySettingLocationManager(_model.DisplaySetting).TryGetData(locatingContext, getData);
                }
            }
            // Non-tab frames, and tab frames matching no table entry, reach this comment check and
            // otherwise the throw below.
            var identityLocationFrame = location as IdentityLocationFrame;
            if (identityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                // A null callback still counts as success; the comment is then just not passed on.
                getData?.Invoke(_model.Comment);
                return true;
            }
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
