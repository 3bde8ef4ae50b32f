using System.Windows.Controls;

namespace FenviDor.Macro
{
    /// <summary>
    /// The view MacroInitPasswordViewModel creates.
    /// </summary>
    public partial class MacroInitPasswordView : UserControl
    {
        public MacroInitPasswordView()
        {
            InitializeComponent();
        }
    }
}
