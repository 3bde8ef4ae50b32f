/*
 * Answers a related-element query with an empty sequence, without reading the model or build
 * context it is given.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

#pragma warning disable

namespace GraphicModelProviders
{
    class NullGraphicElementProvider : BrowserPartBase
    {
        /// <summary>
        /// NoInlining keeps the JIT from inlining this override into its callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IEnumerable<GraphicElementInfo> QueryRelatedElements(FenviDor.Hmi.Components.IGraphicModel model, BuildContextModels.BuildContext context)
        {
            return Enumerable.Empty<GraphicElementInfo>();
        }
    }
}
