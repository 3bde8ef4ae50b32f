/*
 * Menu command that draws a VNC client component by delegating to GraphDrawingService.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign.Designer.Controls;
 
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{   
    public class VNCClientCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            GraphDrawingService.DrawVNCClient();
        }


    }
}
