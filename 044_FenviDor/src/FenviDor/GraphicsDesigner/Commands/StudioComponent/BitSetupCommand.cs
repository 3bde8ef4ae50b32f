using System.Windows.Forms;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 位设置
    /// </summary>
    public class BitSetupCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // Calls the drawing service directly, and Bit selects the bit setup behaviour of
            // the switch.
            GraphDrawingService.DrawSwitch(FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.Bit);
        }
    }
}
