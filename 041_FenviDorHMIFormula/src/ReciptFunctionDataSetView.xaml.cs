/*
 * Code-behind for the dialog view; it only loads the content defined in XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.Formula
{
    public partial class ReciptFunctionDataSetView : UserControl
    {
        public ReciptFunctionDataSetView()
        {
            InitializeComponent();
        }
    }
}
