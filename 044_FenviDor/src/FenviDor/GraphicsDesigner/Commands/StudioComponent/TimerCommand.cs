/*
 * Menu item that reads the workbench's active view content when run and passes it, with the
 * integer 3, to the "HMI.HMIWindowInfoEditTabItem" command.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using ICSharpCode.SharpDevelop.Gui;
    using Torvoto.Core;

    public class TimerCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public TimerCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Run()
        {
            // The view is read at the moment Run executes, not cached. There is no null check, so
            // whatever ActiveViewContent returns is passed on as it is.
            var wb = WorkbenchSingleton.Workbench;
            var activeView = wb.ActiveViewContent;
            AppService.Invoke("HMI.HMIWindowInfoEditTabItem", activeView, 3);
        }

        #endregion
    }
}
