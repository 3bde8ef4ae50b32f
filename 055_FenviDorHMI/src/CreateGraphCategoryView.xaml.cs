using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// Plain view of CreateGraphCategoryViewModel.
    /// </summary>
    public partial class CreateGraphCategoryView : UserControl
    {
        public CreateGraphCategoryView()
        {
            InitializeComponent();
        }
    }
}
