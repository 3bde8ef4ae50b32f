/*
 * Menu item that, when run, has AppService.Invoke execute the "Drawing.DrawTable" command with the
 * literal false as its only argument.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;

    public class UnAequilateTableCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public UnAequilateTableCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The boolean is the only input passed to the table command.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawTable", false);
        }

        #endregion
    }
}
