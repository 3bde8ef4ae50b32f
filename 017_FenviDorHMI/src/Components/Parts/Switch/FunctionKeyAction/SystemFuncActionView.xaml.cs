using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    /// <summary>
    /// The settings of a function key's system action (SystemFuncActionViewModel).
    /// </summary>
    public partial class SystemFuncActionView : UserControl
    {
        public SystemFuncActionView()
        {
            InitializeComponent();
        }
    }
}
