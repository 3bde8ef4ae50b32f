using Torvoto.Core;
using FenviDor.Hmi.Components.Parts;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class NumericInputCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // Same handler as the numeric display. NumericInput makes the placed element editable, so
            // changing this value changes the element kind.
            NumericInputCommand.InvokeAppService("Drawing.DrawNumericChar", new object[]
                {
                    Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NumericInputCommand()
        {
        }

        /// <summary>
        /// InvalidCastException on a non-string name or non-array arguments. The result is returned
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
