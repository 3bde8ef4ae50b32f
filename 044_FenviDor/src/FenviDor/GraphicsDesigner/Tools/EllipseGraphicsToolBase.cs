/*
 * Base for single-step graphic tools that also select each newly committed item through the edit
 * selection service.
 */
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract class EllipseGraphicsToolBase<T> : SingleStepGraphicToolBase<T> where T : GraphicsBase
    {
        protected override void OnCommited( DesignItem createdItem )
        {
            createdItem.Services.GetService<IEditSelectionService>().SetSelectedComponent( createdItem );
        }
    }
}
