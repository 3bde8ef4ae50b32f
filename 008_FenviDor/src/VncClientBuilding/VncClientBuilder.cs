/*
 * Produces the single build item for a VNC client model. The constructor keeps the model, and
 * CollectBuildItems yields one tuple whose key is the fixed value 2563 and whose value is the
 * viewer that VncViewerFactory.BuildViewer builds from the model, build context and offset.
 */
namespace VncClientBuilding
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using BuildContexts;
    using LayoutBuild;
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Hmi.Models.Components.Parts.VNCClientPart;
    using VncViewerBuild;

    /// <summary>
    /// Расширения CollectBuildItems для <see cref="VNCClientModel"/>.
    /// </summary>
    internal class VncClientBuilder : ILayoutBuildItems
    {
        private readonly object model;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="model"><see cref="VNCClientModel"/>.</param>
        public VncClientBuilder([NotNull] VNCClientModel model)
        {
            this.model = model ?? throw new ArgumentNullException(paramName: nameof(model));
        }

        /// <inheritdoc/>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, [NotNull] IBuildContext buildContext)
        {
            // As an iterator, this method calls BuildViewer only when the sequence is enumerated,
            // and again on every enumeration.
            yield return new Tuple<uint, StructBase>(2563u, VncViewerFactory.BuildViewer((VNCClientModel)this.model, buildContext, offset));
        }
    }
}
