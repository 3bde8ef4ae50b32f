/*
 * Run starts locus drawing by sending Drawing.DrawLocus with an empty argument array through
 * InvokeAppService to AppService.Invoke.
 */
using Torvoto.Core;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class LocusCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            LocusCommand.InvokeAppService("Drawing.DrawLocus", new object[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LocusCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            // Any value that is not a string or an object array makes these casts throw.
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
