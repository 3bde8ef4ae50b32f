/*
 * Code-behind for a user control; its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public partial class ModuleInvalidView : UserControl
    {
        public ModuleInvalidView()
        {
            this.InitializeComponent();
        }
    }
}
