/*
 * Code-behind for a UserControl whose constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace FenviDor.HMI.Controls
{
    public partial class UserControlForTest : UserControl
    {
        public UserControlForTest()
        {
            InitializeComponent();

        }
    }
}
