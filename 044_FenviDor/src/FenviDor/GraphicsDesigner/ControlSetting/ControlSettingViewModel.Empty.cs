using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Components.Common.Sound;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
    }
}
