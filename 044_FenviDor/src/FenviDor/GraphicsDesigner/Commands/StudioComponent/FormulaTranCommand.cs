using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class FormulaTranCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // Runs when the menu item is clicked. Passing FormulaTransfer is what makes the placed
            // switch a formula switch rather than another switch kind.
            FormulaTranCommand.DrawSwitch(FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.FormulaTransfer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormulaTranCommand()
        {
        }

        /// <summary>
        /// Takes the function type as object and hands it on unchanged. Any cast or check is left
        /// to the drawing service.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawSwitch(object a)
        {
            GraphDrawingService.DrawSwitch(a);
        }
    }
}
