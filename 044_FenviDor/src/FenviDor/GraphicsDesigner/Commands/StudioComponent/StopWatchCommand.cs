/*
 * Menu item that, when run, has AppService.Invoke execute the "Drawing.DrawStopWatch" command with
 * no arguments.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;

    public class StopWatchCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public StopWatchCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Nothing is passed or returned here; every effect comes from the invoked command.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawStopWatch");
        }

        #endregion
    }
}
