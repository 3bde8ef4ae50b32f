/*
 * Menu command that invokes the "Drawing.DrawDataBlock" service through AppService, passing no
 * arguments at all.
 */
using System.Windows.Forms;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 数据组图表
	/// </summary>
	public class DataGroupChartCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
            AppService.Invoke("Drawing.DrawDataBlock");
		}
	}
}
