namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.Hmi.Components.Parts;

    /// <summary>
    /// Text input command; it uses the same drawing command as TextDisplayCommand, with CharInput mode.
    /// </summary>
    public class TextInputCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public TextInputCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Run()
        {
            // The CharInput attribute is the only thing that separates this item from the text display
            // item.
            AppService.Invoke("Drawing.DrawNumericChar", Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput);
        }

        #endregion
    }
}
