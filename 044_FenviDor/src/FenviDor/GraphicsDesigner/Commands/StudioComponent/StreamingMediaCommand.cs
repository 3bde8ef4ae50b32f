/*
 * Menu item that, when run, has AppService.Invoke execute the "Drawing.DrawStreamingMedia" command
 * with no arguments.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;

    public class StreamingMediaCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public StreamingMediaCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The command name is the only input, so the class name and the string must be kept in
        /// step by hand.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawStreamingMedia");
        }

        #endregion
    }
}
