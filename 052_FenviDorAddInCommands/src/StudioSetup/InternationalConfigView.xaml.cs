using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// The plain view of InternationalConfigViewModel (Caliburn binds the buttons by name).
    /// </summary>
    public partial class InternationalConfigView : UserControl
    {
        public InternationalConfigView()
        {
            InitializeComponent();
        }
    }
}
