/*
 * Places a keyboard-function switch when its menu item runs, by passing the Keyboard switch kind
 * through DrawSwitch to GraphDrawingService.DrawSwitch.
 */
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class FunKeyCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // Keyboard is what makes the placed switch a function-key switch rather than another
            // switch kind.
            FunKeyCommand.DrawSwitch(FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.Keyboard);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FunKeyCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawSwitch(object a)
        {
            GraphDrawingService.DrawSwitch(a);
        }
    }
}
