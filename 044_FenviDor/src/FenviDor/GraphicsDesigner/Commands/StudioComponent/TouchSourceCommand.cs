/*
 * Menu command that draws a touch source; Run forwards straight to GraphDrawingService and does
 * nothing else, unlike WebCameraCommand, which checks first.
 */
using ICSharpCode.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 绘制触摸源
    /// </summary>
    public class TouchSourceCommand : AbstractMenuCommand
    {
        #region ICommand members

        public override void Run()
        {
            GraphDrawingService.DrawTouchSource();
        }        

        #endregion
    }
}
