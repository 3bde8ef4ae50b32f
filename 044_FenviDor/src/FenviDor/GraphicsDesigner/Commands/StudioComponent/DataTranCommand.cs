using System.Windows.Forms;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 数据传送
	/// </summary>
	public class DataTranCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
		     // Places a switch element with the DataTransfer function, instead of opening the
		     // settings tab for the screen.
		     GraphDrawingService.DrawSwitch(FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.DataTransfer);
		}
	}
}
