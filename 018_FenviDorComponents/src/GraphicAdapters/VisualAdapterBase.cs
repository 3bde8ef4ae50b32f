/*
 * Supplies IVisual defaults: an empty name, no icon, not a container and no children. A subclass
 * overrides only what it has, and PropertyChangedBase provides change notification.
 */
using Torvoto.Model;
using FenviDor.Hmi.Graphic;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Components.GraphicAdapters
{
    public abstract class VisualAdapterBase : PropertyChangedBase, IVisual
    {
        public virtual string Name => string.Empty;

        public virtual System.Windows.Media.ImageSource Icon => null;

        public virtual bool IsContainer => false;

        public virtual IEnumerable<IVisual> Children => Enumerable.Empty<IVisual>();
    }
}
