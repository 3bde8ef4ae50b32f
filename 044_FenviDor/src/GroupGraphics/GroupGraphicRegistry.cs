/*
 * Registers and unregisters grouped graphics by forwarding to GraphicBindingBase, and gives that
 * base class the names for its add and remove edits.
 */
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;
using GraphicsBinding;

namespace GroupGraphics {
  class GroupGraphicRegistry : GraphicBindingBase, IGroupGraphicRegistry {

    public GroupGraphicRegistry(IGraphicsProvider provider, IGraphicsStorage graphicsStorage, IGraphicBinder graphicBinder)
      : base(provider, graphicsStorage, graphicBinder) {
    }

    protected override string GetAddEditName() {return "Register Group Graphics";}
    
    protected override string GetRemoveEditName() {return "Unregister Group Graphics";}
    
    public void RegisterGroupGraphic(IGraphicContainer container, IGraphic graphic, DesignItem designItem) {
      AddGraphic2(container, graphic, designItem);
    }

    public void UnregisterGroupGraphic(IGraphicContainer container, IGraphic graphic) {
      RemoveGraphic2(container, graphic);
    }

    /// <summary>
    /// This overload finds the graphic by its design item and detaches it, rather than removing it
    /// by graphic.
    /// </summary>
    public void UnregisterGroupGraphic(IGraphicContainer container, DesignItem designItem) {
      DetachGraphic(container, designItem);
    }
  }
}
