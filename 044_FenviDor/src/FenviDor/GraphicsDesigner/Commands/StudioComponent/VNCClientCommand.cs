using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesignerEx.Commands;
using FenviDor.GraphicsDesignerEx.Domain;
 
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{   
    public class VNCClientCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Places the remote-desktop view; no per-screen limit is checked here.
            GraphDrawingService.DrawVNCClient();
        }


    }
}
