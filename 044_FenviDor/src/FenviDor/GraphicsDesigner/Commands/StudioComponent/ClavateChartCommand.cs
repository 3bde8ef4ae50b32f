using System.Windows.Forms;
using System.Drawing;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 棒图
	/// </summary>
	public class ClavateChartCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
              // Bar charts go through "Drawing.DrawBar"; the Clavate bar shape decides how the
              // new bar is drawn.
              AppService.Invoke("Drawing.DrawBar", FenviDor.GraphicsDesigner.Presentation.Shapes.BarShape.Clavate);
		}
	}
}
