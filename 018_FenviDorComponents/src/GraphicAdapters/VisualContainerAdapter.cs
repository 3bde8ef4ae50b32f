using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;

namespace FenviDor.Components.GraphicAdapters
{
    /// <summary>
    /// Reports itself as a container; Children returns the list held here.
    /// </summary>
    internal class VisualContainerAdapter : VisualAdapter
    {
        private readonly IList<IVisual> children;

        /// <summary>
        /// The children are the container's graphics at construction, each adapted by the
        /// registered visual factory.
        /// </summary>
        public VisualContainerAdapter([NotNull] IGraphicContainer container)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));
            children = container.Graphicses.Select(t => IoC.Resolve<IVisualFactory>().GetVisual(t)).ToList();
        }

        public override bool IsContainer => true;

        public override IEnumerable<IVisual> Children => children;
    }
}
