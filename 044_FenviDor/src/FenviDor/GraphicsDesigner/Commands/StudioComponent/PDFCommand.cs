/*
 * Menu command that adds a PDF component by delegating to GraphDrawingService.DrawPDF, with no
 * checks of its own.
 */
using ICSharpCode.Core;
 
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// PDF命令。
    /// </summary>
    public class PDFCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 执行命令。
        /// </summary>
        public override void Run()
        {
            GraphDrawingService.DrawPDF();
        }
    }
}
