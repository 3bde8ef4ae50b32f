/*
 * Menu item that, when run, has AppService.Invoke execute the "Drawing.DrawTimePiece" command with
 * no arguments.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;

    public class TimePieceCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public TimePieceCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// No state is kept between runs, so each click issues the same invocation.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawTimePiece");
        }

        #endregion
    }
}
