/*
 * Starts operator-log drawing when its menu item runs by sending Drawing.DrawOperateLog with an
 * empty argument array through InvokeAppService to AppService.Invoke.
 */
using Torvoto.Core;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class OperatorLogCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            OperatorLogCommand.InvokeAppService("Drawing.DrawOperateLog", new object[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OperatorLogCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            // A null a or b passes these casts unchanged; other wrong types throw
            // InvalidCastException.
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
