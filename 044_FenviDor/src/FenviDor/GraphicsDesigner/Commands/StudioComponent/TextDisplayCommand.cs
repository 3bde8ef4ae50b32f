namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    using ICSharpCode.Core;
    using Torvoto.Core;
    using FenviDor.Hmi.Components.Parts;

    /// <summary>
    /// Text display command; it shares "Drawing.DrawNumericChar" with TextInputCommand and differs
    /// only in the mode passed.
    /// </summary>
    public class TextDisplayCommand : AbstractMenuCommand
    {
        #region Constructors and Destructors

        public TextDisplayCommand()
        {
        }

        #endregion

        #region Public Methods and Operators

        public override void Run()
        {
            // Passing CharDisplay selects display mode; swapping it for CharInput would turn this item into
            // the input component.
            AppService.Invoke("Drawing.DrawNumericChar", Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharDisplay);
        }

        #endregion
    }
}
