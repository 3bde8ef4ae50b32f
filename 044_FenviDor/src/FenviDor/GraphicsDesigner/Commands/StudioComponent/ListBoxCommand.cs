using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class ListBoxCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // ListingAndCheckBox tells the selector drawing which kind of state data to use. The
            // single-element array must match what the handler registered under this name expects.
            ListBoxCommand.InvokeAppService("Drawing.DrawSingleSelector", new object[]
                {
                    StateAttribType.ListingAndCheckBox
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ListBoxCommand()
        {
        }

        /// <summary>
        /// The string and object array casts fail with InvalidCastException on other types. The
        /// service's return value is passed back as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
