using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// Plain view of CreateGraphCategoryViewModel (written with it: the first commit has neither).
    /// </summary>
    public partial class CreateGraphCategoryView : UserControl
    {
        public CreateGraphCategoryView()
        {
            InitializeComponent();
        }
    }
}
