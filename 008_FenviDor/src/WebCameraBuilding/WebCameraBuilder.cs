/*
 * Produces the single build item for a web camera model. CollectBuildItems yields one tuple keyed
 * by the fixed value 2565, holding the camera configuration built from the model, build context
 * and offset.
 */
namespace WebCameraBuilding
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using BuildContexts;
    using LayoutBuild;
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Hmi.Models.Components.Parts.WebCameraPart;

    /// <summary>
    /// Расширения CollectBuildItems для <see cref="WebCameraModel"/>.
    /// </summary>
    internal class WebCameraBuilder : ILayoutBuildItems
    {
        private readonly object model;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="model"><see cref="WebCameraModel"/>.</param>
        public WebCameraBuilder([NotNull] WebCameraModel model)
        {
            this.model = model ?? throw new ArgumentNullException(paramName: nameof(model));
        }

        /// <inheritdoc/>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, [NotNull] IBuildContext buildContext)
        {
            // The global:: prefix makes CameraConfiguration resolve from the root namespace, so
            // the call reaches CameraConfiguration.WebCameraBuilder rather than this class of the
            // same name; it runs only when the sequence is enumerated.
            yield return new Tuple<uint, StructBase>(2565u, global::CameraConfiguration.WebCameraBuilder.BuildCameraConfig((WebCameraModel)this.model, buildContext, offset));
        }
    }
}
