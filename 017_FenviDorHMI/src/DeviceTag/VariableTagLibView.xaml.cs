namespace FenviDor.Hmi.DeviceTag
{
    using System.Windows.Controls;

    /// <summary>
    /// VariableTagLibView.xaml 的交互逻辑
    /// </summary>
    public partial class VariableTagLibView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableTagLibView"/> class.
        /// </summary>
        public VariableTagLibView()
        {
            // Loads the XAML so the named buttons, tree view and data grid exist before
            // Caliburn.Micro binds them by name.
            this.InitializeComponent();
        }
    }
}
