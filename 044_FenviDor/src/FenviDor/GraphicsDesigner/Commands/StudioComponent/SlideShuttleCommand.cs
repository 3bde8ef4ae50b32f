using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class SlideShuttleCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // The slider is placed through the sliding handler. The enum member Shuttle selects
            // the shuttle kind of slider.
            SlideShuttleCommand.InvokeAppService("Drawing.DrawSliding", new object[]
                {
                    SlidingType.Shuttle
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SlideShuttleCommand()
        {
        }

        /// <summary>
        /// Both casts throw InvalidCastException on other types. The handler's result is returned
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
