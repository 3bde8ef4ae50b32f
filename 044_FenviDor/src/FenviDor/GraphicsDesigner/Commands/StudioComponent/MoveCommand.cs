/*
 * Starts the move drawing action when its menu item runs by sending Drawing.DrawMove and an empty
 * argument array through InvokeAppService to AppService.Invoke.
 */
using Torvoto.Core;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class MoveCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            MoveCommand.InvokeAppService("Drawing.DrawMove", new object[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MoveCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            // The result of AppService.Invoke is returned, but Run ignores it.
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
