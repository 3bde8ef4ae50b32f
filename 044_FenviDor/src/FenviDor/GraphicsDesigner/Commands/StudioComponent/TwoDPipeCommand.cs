namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.Hmi.Components.Graphicses;


    /// <summary>
    /// Two-dimensional pipe command; it is the counterpart of ThreeDPipeCommand, which passes the
    /// ThreeDimension style.
    /// </summary>
    public class TwoDPipeCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public TwoDPipeCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Run()
        {
            // Uses the same drawing command as the 3D pipe, so only this style value separates the
            // two.
            AppService.Invoke("Drawing.DrawPipe", PipeStyleType.TwoDimension);
        }

        #endregion
    }
}
