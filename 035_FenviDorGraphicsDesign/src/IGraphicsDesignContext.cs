using FenviDor.GraphicsDesign.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// The design context of one graphics editor: its services, the WPF design context and the surface showing it.
    /// </summary>
    public interface IGraphicsDesignContext
    {
        /// <summary>
        /// Services registered for this editor.
        /// </summary>
        GraphicsDesignServiceContainer Services { get; }

        /// <summary>
        /// The surface the design context is shown on.
        /// </summary>
        DesignSurface DesignSurface { get; }

        /// <summary>
        /// The WPF design context being edited.
        /// </summary>
        DesignContext DesignContext { get; }
    }
}
