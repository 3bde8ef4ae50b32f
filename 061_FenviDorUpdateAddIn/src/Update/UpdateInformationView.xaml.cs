/*
 * Code-behind for the update information window's XAML; the constructor only loads the markup.
 */
using System.Windows.Controls;

namespace FenviDor.Update.AddIn.Update
{
    /// <summary>
    ///     Interaction logic for UpdateInformationView.xaml
    /// </summary>
    public partial class UpdateInformationView : UserControl
    {
        public UpdateInformationView()
        {
            InitializeComponent();
        }
    }
}
