/*
 * Places a numeric display when its menu item runs by calling the Drawing.DrawNumericChar service
 * through InvokeAppService with one argument, the operation kind.
 */
using Torvoto.Core;
using FenviDor.Hmi.Components.Parts;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class NumericDisplayCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // The NumericDisplay member is the only argument, and it selects which numeric element
            // the shared DrawNumericChar handler places.
            NumericDisplayCommand.InvokeAppService("Drawing.DrawNumericChar", new object[]
                {
                    Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericDisplay
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NumericDisplayCommand()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
