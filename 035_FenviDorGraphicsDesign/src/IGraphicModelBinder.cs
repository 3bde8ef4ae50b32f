using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// Binds a graphic's model to the view of the design item showing it (the designer's GraphicModelBinder
    /// hands each pair to the project view binder of the graphic's type).
    /// </summary>
    public interface IGraphicModelBinder
    {
        void Bind(IGraphic graphic, DesignItem designItem);

        void UnBind(IGraphic graphic, DesignItem designItem);
    }
}
