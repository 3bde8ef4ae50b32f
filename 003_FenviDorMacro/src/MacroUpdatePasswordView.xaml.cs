using System.Windows.Controls;

namespace FenviDor.Macro
{
    /// <summary>
    /// The view MacroUpdatePasswordViewModel creates.
    /// </summary>
    public partial class MacroUpdatePasswordView : UserControl
    {
        public MacroUpdatePasswordView()
        {
            InitializeComponent();
        }
    }
}
