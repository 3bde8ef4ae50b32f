/*
 * Resolves a location path inside a line model to the object it names, or checks that such a path
 * is valid. Both entry points read the next frame from the context, then either hand the rest of
 * the context to the manager of the matching part (dynamic graph, lamp or display settings) or
 * answer for the component comment themselves. A frame matching none of these throws
 * NotRecognizedLocationFrameException instead of yielding false.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.Line;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Line
{
    /// <summary>
    ///     用来让表格线基本数据模型进行定位。
    /// </summary>
    public class LineLocationManager : LocationManager, ILocationChecker
    {
        /// <summary>
        /// Line whose parts the frames are resolved against; never null.
        /// </summary>
        private readonly ILineModel _model;

        /// <summary>
        ///     初始化一个 LineLocationManager 类的新实例。
        /// </summary>
        /// <param name="model">表格线模型。</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="model" /> 为 null。</exception>
        public LineLocationManager([NotNull] ILineModel model)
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
            if (locatingContext == null)
            {
                throw new ArgumentNullException(nameof(locatingContext));
            }

            // Dequeue consumes the frame, so the sub-manager sees only the frames that follow it.
            var location = locatingContext.Dequeue();
            var frame = location as TabItemLocationFrame;
            if (frame != null)
            {
                // Tab frames are compared with the LineLocationTable entries, the same frames the
                // checker and address provider append.
                if (frame == LineLocationTable.DynamicGraph)
                {
                    // Validity of the remaining path is decided entirely by the part's own
                    // manager.
                    return new DynamicGraphLocationManager(_model.DynamicGraph).IsLoactionValid(locatingContext);
                }
                if (frame == LineLocationTable.Lamp)
                {
                    return new LampForUnClosedGraphLocationManager(_model.Lamp).IsLoactionValid(locatingContext);
                }
                if (frame == LineLocationTable.DisplayInfo)
                {
                    return new DisplaySettingLocationManager(_model.DisplaySetting).IsLoactionValid(locatingContext);
                }
            }
            // A tab frame matching no table entry also lands here, since the cast yields null, and
            // then reaches the throw.
            var identityLocationFrame = location as IdentityLocationFrame;
            if (identityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                // The comment is a plain value of the line itself, so no deeper frames are
                // checked.
                return true;
            }
            throw new NotRecognizedLocationFrameException(frame);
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

            // Same dispatch as CanLocate, but the sub-managers fetch data instead of validating
            // the path.
            var location = locatingContext.Dequeue();
            var frame = location as TabItemLocationFrame;
            if (frame != null)
            {
                if (frame == LineLocationTable.DynamicGraph)
                {
                    return new DynamicGraphLocationManager(_model.DynamicGraph).TryGetData(locatingContext, getData);
                }
                if (frame == LineLocationTable.Lamp)
                {
                    return new LampForUnClosedGraphLocationManager(_model.Lamp).TryGetData(locatingContext, getData);
                }
                if (frame == LineLocationTable.DisplayInfo)
                {
                    return new DisplaySettingLocationManager(_model.DisplaySetting).TryGetData(locatingContext, getData);
                }
            }
            var identityLocationFrame = location as IdentityLocationFrame;
            if (identityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                // The callback is optional: with null the comment frame is still reported as
                // found, only without delivering the value.
                getData?.Invoke(_model.Comment);
                return true;
            }
            throw new NotRecognizedLocationFrameException(frame);
        }
    }
}
