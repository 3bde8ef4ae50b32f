/*
 * Removes, in place, the design items of a caller-supplied collection that
 * PredicateHolder.ItemResolver.iAMasRUFwK selects.
 */
using ICSharpCode.WpfDesign;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;

namespace DesignItemCleanup
{
    /// <inheritdoc cref="DesignPrunerBase"/>
    /// <see cref="DesignPrunerBase"/>
    internal class DesignItemPruner : DesignPrunerBase
    {
        /// <inheritdoc cref="DesignPrunerBase"/>
        /// <see cref="DesignPrunerBase"/>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveMatchingItems(ICollection<DesignItem> items)
        {
            // ToList copies the matches first, so the collection isn't changed while the lazy
            // Where query is still enumerating it, which would otherwise typically throw.
            foreach (DesignItem item in items.Where(PredicateHolder.ItemResolver.iAMasRUFwK).ToList())
            {
                // Changes the caller's own collection; an empty collection passes through
                // unchanged.
                items.Remove(item);
            }
        }
    }
}
