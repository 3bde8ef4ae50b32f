/*
 * Menu item that, when run, has AppService.Invoke execute the shared "Drawing.DrawScale" command
 * with the vertical scale type.
 */
namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    public class VerticalScaleCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public VerticalScaleCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// ScaleType.Vertical is the only argument and selects the orientation the scale command
        /// receives.
        /// </summary>
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawScale", ScaleType.Vertical);
        }

        #endregion
    }
}
