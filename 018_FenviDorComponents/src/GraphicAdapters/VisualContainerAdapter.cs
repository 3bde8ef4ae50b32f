using FenviDor.Hmi.Graphic;
using System.Collections.Generic;

namespace FenviDor.Components.GraphicAdapters
{
    /// <summary>
    /// Reports itself as a container; Children returns the list held here.
    /// </summary>
    internal class VisualContainerAdapter : VisualAdapter
    {
        private readonly IList<IVisual> children;

        public override bool IsContainer => true;

        public override IEnumerable<IVisual> Children => children;
    }
}
