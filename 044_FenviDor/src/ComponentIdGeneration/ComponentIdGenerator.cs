/*
 * Picks the next component id for a given graphic type by scanning the graphics provider's current
 * graphics of exactly that type and returning the lowest free number above the smallest existing
 * id.
 */
using System;

using FenviDor.GraphicsDesign;
using System.Linq;

namespace ComponentIdGeneration
{
    internal class ComponentIdGenerator : IComponentIdGenerator
    {
        public ComponentIdGenerator(IGraphicsProvider graphicsProvider)
        {
            if (graphicsProvider == null)
            {
                throw new ArgumentNullException("graphicsProvider");
            }

            _graphicsProvider = graphicsProvider;
        }

        public int GenerateId(Type modelType)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException("modelType");
            }

            IComponent component = null;

            // Matches the exact runtime type, so instances of derived types are not counted.
            var elements = from x in _graphicsProvider.Graphics
                           where x.GetType() == modelType
                           select x;
            foreach (var i in elements.OfType<IComponent>().OrderBy(x => x.ComponentId))
            {
                //condition 2 : _element index is discontinuous.
                if (component != null && i.ComponentId - component.ComponentId > 1)
                {
                    // Ids 1, 2, 4 return 3 here. Equal ids differ by 0 and pass through, and a gap
                    // below the lowest id is never filled, so ids 3, 4 give 5.
                    return component.ComponentId + 1;
                }
                component = i;
            }

            return component == null ?
                1 : //condition 3 : no element exists.
                component.ComponentId + 1;
        }

        readonly IGraphicsProvider _graphicsProvider;
    }
}
