/*
 * Starts the history-data drawing when the menu item runs by passing Drawing.DrawHistoryData, with
 * no arguments, to AppService.Invoke.
 */
using Torvoto.Core;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class HistroyDataCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            AppService.Invoke("Drawing.DrawHistoryData", new object[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HistroyDataCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            // The casts throw InvalidCastException when a is not a string or b is not an object
            // array.
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
