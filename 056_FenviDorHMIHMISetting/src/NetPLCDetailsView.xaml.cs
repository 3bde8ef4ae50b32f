using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// The network controller dialog's view: the fields bind to the view model, the buttons bind by
    /// name to its actions, and OK and Cancel to its commands.
    /// </summary>
    public partial class NetPLCDetailsView : UserControl
    {
        public NetPLCDetailsView()
        {
            InitializeComponent();
        }
    }
}
