/*
 * Checks that the component is not null, then sets both the display-name host and the icon-key
 * host of the base visual adapter to that same component.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.GraphicAdapters
{
    class ComponentAdapter : VisualAdapter
    {
        public ComponentAdapter([NotNull]IComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }
            DisplayNameHost = component;
            IconKeyHost = component;
        }
    }
}
