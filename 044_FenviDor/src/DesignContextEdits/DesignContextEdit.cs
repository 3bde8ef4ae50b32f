/*
 * Wraps a design context as a reversible edit. Reversing it from the unreversed state asks the
 * root item's canvas resize adorner provider to recompute its arrangement, and every call flips
 * the reversed flag.
 */
using System;
using System.Linq;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using ResizeThumbAdorners;
namespace DesignContextEdits
{
    class DesignContextEdit : Reversible.Edit
    {
        readonly DesignContext _designContext;
        bool _isReversed;
        public DesignContextEdit([Torvoto.Annotations.NotNull] DesignContext designContext, bool isReversed)
        {
            if (designContext == null)
            {
                throw new ArgumentNullException("designContext");
            }
            _designContext = designContext;
            _isReversed = isReversed;
        }
        /// <summary>
        /// The same instance is returned, so a later call undoes the flag flip. The invalidation
        /// runs only on calls made while the flag is false.
        /// </summary>
        public override Reversible.Edit Reverse()
        {
            if (!_isReversed)
            {
                RemoveFromRootItem(_designContext);
            }
            _isReversed = !_isReversed;
            return this;
        }
        public static void RemoveFromRootItem(object designContext)
        {
            // Only the first matching provider is used, and a root item without one is left alone.
            // The argument must be a DesignContext or the cast throws.
            Extension extension = ((DesignContext)designContext).RootItem.Extensions
                .FirstOrDefault(t => t is CanvasResizeAdornerProvider);
            if (extension != null)
            {
                ((CanvasResizeAdornerProvider)extension).InvalidateArrangement();
            }
        }
    }
}
