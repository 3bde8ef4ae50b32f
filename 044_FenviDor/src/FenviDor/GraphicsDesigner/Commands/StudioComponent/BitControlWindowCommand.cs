using System.Windows.Forms;
using Torvoto.Core;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 位控口令
    /// </summary>
    public class BitControlWindowCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {
            // Reuses the pop-up window drawing path; the BitTrigger type picks the bit control
            // variant of the pop-up.
            AppService.Invoke("Drawing.DrawPopupWindow",FenviDor.Hmi.Components.Parts.PopupWindowPart.PopupWindowType.BitTrigger);
        }
    }
}
