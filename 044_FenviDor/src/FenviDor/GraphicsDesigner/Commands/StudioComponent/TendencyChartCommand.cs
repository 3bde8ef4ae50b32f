/*
 * Menu item that, when run, has AppService.Invoke execute the "Drawing.DrawTrendChart" command
 * with no arguments.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;

    public class TendencyChartCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public TendencyChartCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The invoked command name is the only thing that ties this class to the drawing it
        /// starts.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawTrendChart");
        }

        #endregion
    }
}
