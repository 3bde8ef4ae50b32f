/*
 * Base for container adapters: the constructor turns each Graphicses entry into a child adapter
 * through GraphicFactory, which builds the adapter tree recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicAdapters
{
    internal abstract class GraphicContainerAdapter : GraphicAdapter
    {
        private readonly IList<IGraphicGeometry> _childList;

        public override IEnumerable<IGraphicGeometry> Children
        {
            get { return _childList; }
        }

        protected GraphicContainerAdapter([NotNull] GraphicsContainerBaseDto graphicsContainerBaseDto)
        {
            if (graphicsContainerBaseDto == null)
            {
                throw new ArgumentNullException("graphicsContainerBaseDto");
            }

            // The list is a snapshot, so DTOs added to Graphicses later are not seen. A null
            // Graphicses or an unregistered child type throws here and stops construction.
            _childList =
                new List<IGraphicGeometry>(graphicsContainerBaseDto.Graphicses.Select(GraphicFactory.GetGraphic));
        }
    }
}
