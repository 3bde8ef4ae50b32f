using System;
using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Graphic;

namespace FenviDor.HMI
{
    /// <summary>
    /// Maps the graph library's graphic types to the function that builds their item in the
    /// designer's outline; the add-in's registry adds them to the visual factory after the
    /// components' adapters.
    /// </summary>
    public static class GraphAdapters
    {
        /// <summary>
        /// Keyed by the exact runtime type, as the visual factory looks it up.
        /// </summary>
        public static readonly Dictionary<Type, Func<IGraphic, IVisual>> Creators =
            new Dictionary<Type, Func<IGraphic, IVisual>>
            {
                { typeof(GraphStatusInfo), g => new GraphStatusAdapter((GraphStatusInfo)g) },
            };
    }
}
