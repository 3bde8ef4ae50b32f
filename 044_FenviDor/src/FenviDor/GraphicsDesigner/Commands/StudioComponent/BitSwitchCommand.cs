using System.Windows.Forms;
using Torvoto.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 位开关
	/// </summary>
	public class BitSwitchCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
		    // Bit switches use the switch change drawing command, not the plain switch one, with
		    // the Bit type.
		    AppService.Invoke("Drawing.DrawSwitchChange",
		                      FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Bit);
		}
	}
}
