using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class RoundScaleCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // A round scale is drawn by the general scale handler. Circle is what selects the
            // round tick layout.
            RoundScaleCommand.InvokeAppService("Drawing.DrawScale", new object[]
                {
                    ScaleType.Circle
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RoundScaleCommand()
        {
        }

        /// <summary>
        /// The name must be a string and the arguments an object array. Otherwise the casts throw
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
