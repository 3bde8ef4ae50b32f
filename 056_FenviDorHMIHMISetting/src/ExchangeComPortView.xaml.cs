using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Interaction logic for ExchangeComPortView.xaml
    /// </summary>
    public partial class ExchangeComPortView : UserControl
    {
        /// <summary>
        /// Only loads the XAML layout; the view holds no logic of its own.
        /// </summary>
        public ExchangeComPortView()
        {
            InitializeComponent();
        }
    }
}
