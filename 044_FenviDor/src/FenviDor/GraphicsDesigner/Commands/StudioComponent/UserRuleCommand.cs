/*
 * Menu item that, when run, has AppService.Invoke execute the "Drawing.DrawUserRightsBrowser"
 * command with no arguments.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class UserRuleCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public UserRuleCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The invoked command name, not the class name, decides which drawing starts.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawUserRightsBrowser");
        }

        #endregion
    }
}
