namespace ZOrder
{
    using System.Collections.Generic;
    using System.Linq;

    using ICSharpCode.WpfDesign;

    using Designer.Core;

    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner;

    /// <summary>
    /// Base for z-order commands that need to know whether the selection already sits at one end of
    /// the drawing order.
    /// </summary>
    internal abstract class ZOrderCommandBase : DesignOperationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZOrderCommandBase"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected ZOrderCommandBase(
            ICollection<DesignItem> items)
            : base(items)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZOrderCommandBase"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected ZOrderCommandBase(
            DesignItem item)
            : base(item)
        {
        }

        /// <summary>
        /// Checks whether the items form an unbroken stack at the top.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool CheckTopmostSelection()
        {
            var sortedItems =
                this.AffectedElements2()
                    .OrderByDescending(t => t.GetZIndex());

            var graphicsLayerService =
                this.Context().Services.GetGraphicsLayerService();

            // Null stands for "nothing above", so the highest item must be the topmost element of
            // its layer.
            DesignItem topItem = null;
            foreach (var item in sortedItems)
            {
                // The first item matches only when nothing is above it, and each later item must
                // lie directly beneath the previous one; any gap or foreign item ends the check
                // with false.
                if (topItem == graphicsLayerService.GetItemAbove(item))
                    topItem = item;
                else
                    return false;
            }

            // An empty selection never enters the loop and counts as an unbroken stack.
            return true;
        }

        /// <summary>
        /// Checks whether the items form an unbroken stack at the bottom.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool CheckBottommostSelection()
        {
            var sortedItems =
                this.AffectedElements2()
                    .OrderBy(t => t.GetZIndex());

            var graphicsLayerService =
                this.Context().Services.GetGraphicsLayerService();

            // Null stands for "nothing below", so the chain has to start at the very bottom.
            DesignItem bottomItem = null;
            foreach (var item in sortedItems)
            {
                // Mirrors the top check: the lowest item must have nothing below it, and each next
                // item must sit directly above the previous one.
                if (bottomItem == graphicsLayerService.GetItemBelow(item))
                    bottomItem = item;
                else
                    return false;
            }

            // An empty selection also yields true here.
            return true;
        }
    }
}
