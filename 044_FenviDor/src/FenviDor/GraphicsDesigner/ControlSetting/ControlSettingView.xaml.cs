/*
 * Code-behind that builds this view by loading its XAML-declared content.
 */
namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingView
    {
        public ControlSettingView()
        {
            // Without this call, none of the elements declared in XAML are created.
            this.InitializeComponent();
        }
    }
}
