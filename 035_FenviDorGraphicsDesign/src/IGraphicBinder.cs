using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// Keeps a graphic and the design item showing it bound to each other.
    /// </summary>
    public interface IGraphicBinder
    {
        /// <summary>
        /// While false, changes are not carried between graphics and design items (set off during bulk edits).
        /// </summary>
        bool EnableBinding { get; set; }

        /// <summary>
        /// Binds the graphic to the design item showing it.
        /// </summary>
        void BindGraphic(IGraphic graphic, DesignItem designItem);

        /// <summary>
        /// Releases the binding made by <see cref="BindGraphic"/>.
        /// </summary>
        void UnbindGraphic(IGraphic graphic, DesignItem designItem);
    }
}
