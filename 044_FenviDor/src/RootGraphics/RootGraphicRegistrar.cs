/*
 * Registers root graphics into a design-surface container and removes them again. Each register
 * call adds the graphic through the base class's AddGraphic2, then copies the graphic's UniqueId
 * onto the design item so the two carry the same id. It then sets the item's Panel.ZIndex, either
 * one above the layer service's current maximum or to a value the caller gives. Last, it raises
 * property-changed notifications on the graphic. Unregistering goes through the base class, by
 * graphic or by design item. The container and layer service are kept as object fields and cast
 * back to their interfaces where they are used.
 */
namespace RootGraphics
{
    /// <summary>
    /// Graphics register.
    /// </summary>
    internal class RootGraphicRegistrar : GraphicsBinding.GraphicBindingBase, FenviDor.GraphicsDesign.IRootGraphicRegistry
    {
        /// <summary>
        /// Held as object, so each use casts it back to IGraphicContainer.
        /// </summary>
        readonly object graphicContainer;
        /// <summary>
        /// Held as object, and read only through ReadMaxZIndex, which casts it back to
        /// IGraphicsLayerService.
        /// </summary>
        readonly object layerService;

        /// <summary>
        /// Registers into <paramref name="graphicContainer"/>; the z-order comes from
        /// <paramref name="layerService"/>.
        /// </summary>
        public RootGraphicRegistrar(FenviDor.GraphicsDesign.IGraphicContainer graphicContainer, FenviDor.GraphicsDesign.IGraphicsProvider provider, FenviDor.GraphicsDesign.IGraphicsStorage storage, FenviDor.GraphicsDesign.IGraphicBinder binder, FenviDor.GraphicsDesign.IGraphicsLayerService layerService)
            : base(provider, storage, binder)
        {
            this.graphicContainer = graphicContainer;
            this.layerService = layerService;
        }

        /// <summary>
        /// Name.
        /// </summary>
        protected override string GetAddEditName()
        {
            // This override supplies the label for the add operation in place of the base class's
            // label.
            return "Register Graphics";
        }
        /// <summary>
        /// Name of the remove operation.
        /// </summary>
        protected override string GetRemoveEditName()
        {
            return "Unregister Graphics";
        }
        /// <summary>
        /// Register root graphic.
        /// </summary>
        public void RegisterRootGraphic(FenviDor.GraphicsDesign.IGraphic graphic, ICSharpCode.WpfDesign.DesignItem designItem)
        {
            // The graphic is added first, and the remaining steps then work on the same design
            // item.
            AddGraphic2((FenviDor.GraphicsDesign.IGraphicContainer)graphicContainer, graphic, designItem);
            AssignGraphicId(graphic, designItem);
            // If the layer service reports a highest z-index of 4, this item gets 5 and is drawn
            // above every item counted in that maximum.
            PlaceOnTop(designItem);
            NotifyGraphicChanged(graphic);
        }

        /// <summary>
        /// Register root graphic with specified z-index.
        /// </summary>
        public void RegisterRootGraphic(FenviDor.GraphicsDesign.IGraphic graphic, ICSharpCode.WpfDesign.DesignItem designItem, int zIndex)
        {
            AddGraphic2((FenviDor.GraphicsDesign.IGraphicContainer)graphicContainer, graphic, designItem);
            AssignGraphicId(graphic, designItem);
            // The caller's value is written unchanged, with no comparison against the current
            // maximum, so it may equal another item's index.
            SetZIndex(designItem, zIndex);
            NotifyGraphicChanged(graphic);
        }

        /// <summary>
        /// Unregister root graphic.
        /// </summary>
        public void UnregisterRootGraphic(FenviDor.GraphicsDesign.IGraphic graphic)
        {
            // Removes by graphic through the base class's RemoveGraphic2; the overload below
            // removes by design item instead.
            RemoveGraphic2((FenviDor.GraphicsDesign.IGraphicContainer)graphicContainer, graphic);
        }

        /// <summary>
        /// Unregister root graphic.
        /// </summary>
        public void UnregisterRootGraphic(ICSharpCode.WpfDesign.DesignItem designItem)
        {
            DetachGraphic((FenviDor.GraphicsDesign.IGraphicContainer)graphicContainer, designItem);
        }
        static void ApplyGraphicId(object graphic, object designItem)
        {
            SetDesignItemGuid(designItem, GetGraphicUniqueId(graphic));
        }

        private void PlaceOnTop(ICSharpCode.WpfDesign.DesignItem designItem)
        {
            // The item's z-index is one more than the maximum the layer service returns at the
            // moment of this call.
            int zIndex = ReadMaxZIndex(layerService) + 1;
            SetAttachedProperty(designItem, System.Windows.Controls.Panel.ZIndexProperty, zIndex);
        }
        private void SetZIndex(ICSharpCode.WpfDesign.DesignItem designItem, int zIndex)
        {
            SetAttachedProperty(designItem, System.Windows.Controls.Panel.ZIndexProperty, zIndex);
        }
        internal static void AssignGraphicId(object graphic, object designItem)
        {
            ApplyGraphicId(graphic, designItem);
        }
        internal static void NotifyGraphicChanged(object graphic)
        {
            ((FenviDor.GraphicsDesign.IGraphic)graphic).NotifyAllUIPropertyChanged();
        }
        internal static System.Guid GetGraphicUniqueId(object graphic)
        {
            // The cast throws InvalidCastException when the graphic does not implement
            // IGraphicModel.
            return ((FenviDor.Hmi.Components.IGraphicModel)graphic).UniqueId;
        }
        internal static void SetDesignItemGuid(object designItem, System.Guid id)
        {
            FenviDor.GraphicsDesigner.DesignItemExtension.SetItemId(designItem, id);
        }
        internal static int ReadMaxZIndex(object layerService)
        {
            // This z-index comes from the layer service, not from the items in the container.
            return ((FenviDor.GraphicsDesign.IGraphicsLayerService)layerService).GetMaxZIndex();
        }
        internal static void SetAttachedProperty(object designItem, object property, object value)
        {
            FenviDor.GraphicsDesigner.DesignItemExtension.SetAttachedPropertyValue(designItem, property, value);
        }
    }
}
