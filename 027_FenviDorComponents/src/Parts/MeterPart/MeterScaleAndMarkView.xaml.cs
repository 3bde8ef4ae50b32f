using System.Windows.Controls;

namespace FenviDor.Components.Parts.MeterPart
{
    /// <summary>
    /// MeterScaleAndMarkView.xaml 的交互逻辑
    /// </summary>
    public partial class MeterScaleAndMarkView
    {
        /// <summary>
        /// Initializes a new instance of the MeterScaleAndMarkView class.
        /// </summary>
        public MeterScaleAndMarkView()
        {
            // Loads the XAML layout for the scale and mark page.
            InitializeComponent();
        }
    }
}
