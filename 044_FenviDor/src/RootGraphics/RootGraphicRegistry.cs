/*
 * Registers and unregisters root graphics, tying each IGraphic to its DesignItem in the graphic
 * container. On registration it also copies the graphic's unique id onto the design item and sets
 * the item's Panel.ZIndex, either to one above the current maximum layer or to a given value. It
 * then notifies all of the graphic's UI properties.
 */
using System.Windows.Controls;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Components;
using ICSharpCode.WpfDesign;

using Operations2;

namespace RootGraphics
{
    /// <summary>
    /// 原始图形的注册特性类.
    /// </summary>
    internal class RootGraphicRegistry : UndoableOperation, IRootGraphicRegistry
    {
        #region Fields

        /// <summary>
        /// Both fields are typed object and are cast back to IGraphicContainer and
        /// IGraphicsLayerService where they are used.
        /// </summary>
        private readonly object graphics;
        private readonly object graphicsLayerService;

        #endregion

        #region Constructors

        /// <summary>
        /// 基础构造
        /// </summary>
        /// <param name="graphics">原始图形管理器</param>
        /// <param name="graphicsLayerService" >图形层服务</param>
        public RootGraphicRegistry(
            IGraphicContainer graphics,
            IGraphicsLayerService graphicsLayerService)
        {
            this.graphics = graphics;
            this.graphicsLayerService = graphicsLayerService;
        }

        #endregion

        #region Display Names

        /// <summary>
        /// These are the undo display names for the register and unregister steps.
        /// </summary>
        protected override string GetRegisterDisplayName()
        {
            return "Register Graphics";
        }

        protected override string GetUnregisterDisplayName()
        {
            return "Unregister Graphics";
        }

        #endregion

        #region IGraphics Members

        /// <summary>
        /// The link is set first, then the id and the z-order, and property notification comes
        /// last.
        /// </summary>
        public void RegisterRootGraphic(IGraphic graphics, DesignItem graphicsDesignItem)
        {
            SetDesignItem((IGraphicContainer)this.graphics, graphics, graphicsDesignItem);
            CopyUniqueId(graphics, graphicsDesignItem);
            SetGraphicsDesignZIndex(graphicsDesignItem);
            graphics.NotifyAllUIPropertyChanged();
        }

        public void RegisterRootGraphic(IGraphic graphics, DesignItem graphicsDesignItem, int zIndex)
        {
            SetDesignItem((IGraphicContainer)this.graphics, graphics, graphicsDesignItem);
            CopyUniqueId(graphics, graphicsDesignItem);
            SetGraphicsDesignZIndex(graphicsDesignItem, zIndex);
            graphics.NotifyAllUIPropertyChanged();
        }

        /// <summary>
        /// This removes by graphic. The overload below removes by design item.
        /// </summary>
        public void UnregisterRootGraphic(IGraphic graphics)
        {
            RemoveGraphics((IGraphicContainer)this.graphics, graphics);
        }

        public void UnregisterRootGraphic(DesignItem graphicsDesignItem)
        {
            RemoveDesignItem((IGraphicContainer)this.graphics, graphicsDesignItem);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The design item takes the graphic's UniqueId, so both carry the same id.
        /// </summary>
        private static void CopyUniqueId(
            object graphicsSource,
            object graphicsDesignItem)
        {
            ((DesignItem)graphicsDesignItem).
                SetUniqueID(((IGraphicModel)graphicsSource).UniqueId);
        }

        /// <summary>
        /// This places the item above everything else. For example, if GetMaxZIndex returns 5, the
        /// item gets ZIndex 6.
        /// </summary>
        private void SetGraphicsDesignZIndex(DesignItem graphicsDesignItem)
        {
            int tmpMaxZIndex = ((IGraphicsLayerService)graphicsLayerService).GetMaxZIndex();
            int tmpEmptMaxZIndex = tmpMaxZIndex + 1;
            graphicsDesignItem.SetPropertyValue(Panel.ZIndexProperty, tmpEmptMaxZIndex);
        }

        /// <summary>
        /// The given zIndex is used as is, without comparing it against existing layers.
        /// </summary>
        private void SetGraphicsDesignZIndex(DesignItem graphicsDesignItem, int zIndex)
        {
            graphicsDesignItem.SetPropertyValue(Panel.ZIndexProperty, zIndex);
        }
        #endregion
    }
}
