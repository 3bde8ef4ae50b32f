/*
 * Menu command that adds a file browser by invoking the application service action
 * "Drawing.DrawFileBrowser" by name, rather than calling GraphDrawingService.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 文件浏览命令
    /// </summary>
    public class FileBrowserCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawFileBrowser");
        }
    }

}
