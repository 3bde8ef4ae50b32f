using System;
using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Maps the window part's graphic types to the function that builds their item in the
    /// designer's outline; the add-in's registry adds them to the visual factory after the
    /// components' and the graph library's adapters. No part holds an adapter of a window type,
    /// so the table is empty and the outline's TryGetVisual gives no item for them.
    /// </summary>
    public static class WindowAdapters
    {
        /// <summary>
        /// Keyed by the exact runtime type, as the visual factory looks it up.
        /// </summary>
        public static readonly Dictionary<Type, Func<IGraphic, IVisual>> Creators =
            new Dictionary<Type, Func<IGraphic, IVisual>>();
    }
}
