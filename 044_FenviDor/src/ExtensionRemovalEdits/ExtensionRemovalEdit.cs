/*
 * A reversible edit that refreshes the root item's canvas resize adorner on every second reversal,
 * using a flag that flips on each call.
 */
using Torvoto.Annotations;
using ICSharpCode.WpfDesign;
using Reversible;
using System.Linq;
using CanvasResizeExtension;

namespace ExtensionRemovalEdits
{
    class ExtensionRemovalEdit : Edit
    {
        private readonly DesignContext _designContext;
        /// <summary>
        /// Flips on every Reverse call and decides whether that call refreshes the adorner.
        /// </summary>
        private bool _isBegin;

        public ExtensionRemovalEdit([NotNull]DesignContext designContext, bool isbegin)
        {
            if (designContext == null) throw new System.ArgumentNullException("designContext");
            _designContext = designContext;
            _isBegin = isbegin;
        }

        public override Edit Reverse()
        {
            // For example, if created with isbegin true, the first Reverse only flips the flag to
            // false, and the second refreshes the adorner and flips it back.
            if (!_isBegin)
            {
                RefreshCanvasResizeAdorner(_designContext);
                _isBegin = !_isBegin;
            }
            else
            {
               _isBegin = !_isBegin;
            }

            return this;
        }

        public static void RefreshCanvasResizeAdorner(DesignContext designContext)
        {
            var designItem = designContext.RootItem;
            // Picks the first CanvasResizeAdornerProvider among the root's extensions; if there is
            // none, nothing is refreshed.
            var extesion = designItem.Extensions.FirstOrDefault(t => t is CanvasResizeAdornerProvider);
            if (extesion != null)
                (extesion as CanvasResizeAdornerProvider).InvalidateLayout();
        }
    }
}
