/*
 * Holds the set of design items an operation acts on, plus an optional design context, for
 * subclasses that implement Apply. The items come from a caller-supplied collection, a single item
 * or nothing when only a context is given. The static helpers read the primary selection and the
 * selected elements from the active design surface, so they depend on a surface being active when
 * they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;

namespace DesignOperations
{
    abstract class AffectedElementsOperation
    {
        public abstract void Apply();

        /// <summary>
        /// Every constructor first sets this to an empty collection, so it is never null even when
        /// only a context is supplied.
        /// </summary>
        readonly ICollection<DesignItem> affectedElements;
        readonly DesignContext context;

        /// <summary>
        /// Keeps the caller's collection reference itself, so later changes to that collection show
        /// through AffectedElements.
        /// </summary>
        protected AffectedElementsOperation(ICollection<DesignItem> affectedElements)
        {
            this.affectedElements = new Collection<DesignItem>();
            if (affectedElements == null)
            {
                throw new ArgumentNullException("affectedElements");
            }
            this.affectedElements = affectedElements;
        }

        protected AffectedElementsOperation(DesignItem affectedElement)
        {
            this.affectedElements = new Collection<DesignItem>();
            if (affectedElement == null)
            {
                throw new ArgumentNullException("affectedElement");
            }
            // Wrapped in a one-element array, which as an ICollection is fixed-size: Add or Remove
            // on AffectedElements then throws NotSupportedException.
            this.affectedElements = new[] { affectedElement };
        }

        /// <summary>
        /// No null check here: a null context with the empty item set leaves Context null.
        /// </summary>
        protected AffectedElementsOperation(DesignContext context)
        {
            this.affectedElements = new Collection<DesignItem>();
            this.context = context;
        }

        public ICollection<DesignItem> AffectedElements
        {
            get
            {
                return affectedElements;
            }
        }

        /// <summary>
        /// Without an explicit context, falls back to the first affected item's context. Null
        /// results only when neither is available.
        /// </summary>
        protected virtual DesignContext Context
        {
            get
            {
                if(context == null && this.AffectedElements.Count > 0)
                {
                    return this.AffectedElements.First().Context;
                }
                return context;
            }
        }

        protected static DesignItem GetPrimaryElement()
        {
            return ServiceManager.AppService.GetActiveDesignSurface().Services.Selection.PrimarySelection;
        }

        protected static ICollection<DesignItem> GetAllElements()
        {
            return ServiceManager.AppService.GetActiveDesignSurface().Services.GetContextMenuHandler().GetSelectedElements();
        }

        protected static ICollection<DesignItem> GetSelectionItems()
        {
            return ServiceManager.AppService.GetActiveDesignSurface().Services.GetContextMenuHandler().GetSelectedItems();
        }

        /// <summary>
        /// 除主控项其馀项目集合
        /// </summary>
        protected static ICollection<DesignItem> GetOtherSelectedElements()
        {
            var designContext = ServiceManager.AppService.GetActiveDesignSurface();
            DesignItem primaryElement = designContext.Services.Selection.PrimarySelection;
            ICollection<DesignItem> affectedElements = designContext.Services.GetContextMenuHandler().GetSelectedElements();
            // Removes from the returned collection; if the primary item is not in it, Remove
            // returns false and all elements come back.
            affectedElements.Remove(primaryElement);
            return affectedElements;
        }
    }
}
