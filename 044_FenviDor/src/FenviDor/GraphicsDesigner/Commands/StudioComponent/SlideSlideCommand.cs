namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// Menu command that starts slider placement (the Sliding kind); the slider kind is fixed here
    /// rather than chosen by the user.
    /// </summary>
    public class SlideSlideCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public SlideSlideCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Run()
        {
            // The command name must match the name the drawing service registers, or the menu item
            // does nothing.
            AppService.Invoke("Drawing.DrawSliding", SlidingType.Sliding);
        }

        #endregion
    }
}
