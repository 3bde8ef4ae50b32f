using Caliburn.Micro;

using FenviDor.Components;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.View;


namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    ///   控件配置view model
    /// </summary>
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
    }
}
