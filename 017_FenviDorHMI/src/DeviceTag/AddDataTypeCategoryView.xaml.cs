namespace FenviDor.Hmi.DeviceTag
{
    using System.Windows.Controls;

    /// <summary>
    /// AddDataTypeCategoryView.xaml 的交互逻辑
    /// </summary>
    public partial class AddDataTypeCategoryView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddDataTypeCategoryView"/> class.
        /// </summary>
        public AddDataTypeCategoryView()
        {
            // Loads the XAML so Caliburn.Micro can bind the OK button by name.
            this.InitializeComponent();
        }
    }
}
