using System.Windows.Controls;

namespace FenviDor.Components.Parts.MeterPart
{
    /// <summary>
    /// NeedleStyleView.xaml 的交互逻辑
    /// </summary>
    public partial class NeedleStyleView
    {
        /// <summary>
        /// Initializes a new instance of the NeedleStyleView class.
        /// </summary>
        public NeedleStyleView()
        {
            // Loads the XAML layout for the needle style dialog.
            InitializeComponent();
        }

       
    }
}
