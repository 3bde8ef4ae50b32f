/*
 * Resolves a location inside a file browser part to the data it points at and reports whether such
 * a location can be located. It takes one frame off the context. A Comment frame is answered here.
 * A display settings or normal settings frame hands the rest of the context to the matching child
 * location manager, and any other frame raises an exception.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    public class FileBrowserLocationManager : LocationManager, ILocationChecker
    {
        private readonly IFileBrowserModel _model;

        public FileBrowserLocationManager([NotNull] IFileBrowserModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// Returns true when the location was resolved. getData receives the found object and may
        /// be null when only resolvability matters.
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");

            // Dequeue consumes the frame, so the child managers see only the frames after it.
            var frame = locatingContext.Dequeue();
            var locationFrame = frame as TabItemLocationFrame;
            // The frame is cast both ways because the comment entry uses an identity frame, while
            // the settings sections use tab-item frames.
            var identityLocationFrame = frame as IdentityLocationFrame;
            // =====================================
            // 添加注释
            // =====================================
            if (identityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                // The comment is the end of the path, so any frames left in the context are
                // ignored.
                getData?.Invoke(_model.Comment);
                return true;
            }
            // =====================================
            // 显示设定
            // =====================================
            if (locationFrame == FileBrowserLocationTable.DisplaySettings)
            {
                var locationManager = new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings);
                return locationManager.TryGetData(locatingContext, getData);
            }
            // =====================================
            // 常规设置
            // =====================================
            if (locationFrame == FileBrowserLocationTable.NormalInfo)
            {
                var locationManager = new FileBrowserNormalLocationManager(_model.NormalInfo);
                return locationManager.TryGetData(locatingContext, getData);
            }

            // An unrecognised frame throws rather than returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            // Delegates to the base class validity check on the context.
            return IsLoactionValid(locatingContext);
        }
    }
}
