/*
 * Menu command that asks AppService to run "Drawing.DrawScale" with a scale type.
 */
using System.Windows.Forms;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 刻度
	/// </summary>
	public class Command : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
		    // default(ScaleType) passes the enum's zero value as the scale type.
		    AppService.Invoke("Drawing.DrawScale", default(FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType));
		}
	}
}
