/*
 * Turns a window model into build items. The constructor keeps the window model and a graphic
 * element factory. CollectBuildItems sorts the window's graphics by ZIndex and hands them, with
 * the offset, build context and factory, to GraphicElementFactory.CollectAllItems, which produces
 * the numbered items.
 */
namespace HmiWindowBuilding
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using BuildContexts;
    using LayoutBuild;
    using Torvoto.Annotations;
    using FenviDor.Build.Common;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Window;
    using GraphicFactories;

    /// <summary>
    /// Расширение сборки для модели.
    /// </summary>
    internal class HmiWindowBuilder : ILayoutBuildItems
    {
        private readonly object model;
        private readonly object factory;

        /// <summary>
        /// .ctor.
        /// </summary>
        /// <param name="model"><see cref="HmiWindowModel"/>.</param>
        /// <param name="factory"><see cref="IGraphicElementFactory"/>.</param>
        public HmiWindowBuilder([NotNull] HmiWindowModel model, [NotNull] IGraphicElementFactory factory)
        {
            // Null arguments are rejected here, so CollectBuildItems can cast and use both fields
            // without further checks.
            this.model = model ?? throw new ArgumentNullException(paramName: nameof(model));
            this.factory = factory ?? throw new ArgumentNullException(paramName: nameof(factory));
        }

        /// <inheritdoc/>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // OrderBy is ascending and stable, so lower ZIndex graphics come first and graphics
            // with equal ZIndex keep their list order; the stored model is cast to
            // GraphicContainerBaseModel to reach Graphics.
            return GraphicElementFactory.CollectAllItems(((GraphicContainerBaseModel)this.model).Graphics.OrderBy(t => t.ZIndex), offset, buildContext, this.factory);
        }
    }
}
