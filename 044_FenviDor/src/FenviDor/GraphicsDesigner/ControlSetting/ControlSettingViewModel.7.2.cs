using FenviDor.Components.Parts;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    /// control setting
    /// </summary>  
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
    }
}
