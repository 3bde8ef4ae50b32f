using Torvoto.Core;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    public partial class SectorChartCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Run()
        {
            // The sector chart reuses the bar handler. BarShape.Sector is what turns the drawn bar
            // into a sector chart.
            SectorChartCommand.InvokeAppService("Drawing.DrawBar", new object[]
                {
                    BarShape.Sector
                });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SectorChartCommand()
        {
        }

        /// <summary>
        /// InvalidCastException is thrown for a non-string name or non-array arguments. Null passes
        /// both casts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeAppService(object a, object b)
        {
            return AppService.Invoke((string)a, (object[])b);
        }
    }
}
