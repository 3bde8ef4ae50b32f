using System.Windows.Forms;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 位指示灯
	/// </summary>
	public class BitIndicatorLightCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
		    // Indicator lights go through the switch drawing command, told apart only by the
		    // BitRegister register control type.
		    AppService.Invoke("Drawing.DrawSwitch",
		                      FenviDor.Hmi.Components.Parts.Indicator.RegisterControlType.BitRegister);
		}
	}
}
