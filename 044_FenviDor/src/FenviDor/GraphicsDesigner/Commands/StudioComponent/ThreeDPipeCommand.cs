/*
 * Menu item that, when run, has AppService.Invoke execute the shared "Drawing.DrawPipe" command
 * with the three-dimensional pipe style.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.Hmi.Components.Graphicses;

    public class ThreeDPipeCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public ThreeDPipeCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Run()
        {
            // ThreeDimension is the only argument; TwoDPipeCommand invokes the same command with
            // TwoDimension instead.
            AppService.Invoke("Drawing.DrawPipe", PipeStyleType.ThreeDimension);
        }

        #endregion
    }
}
