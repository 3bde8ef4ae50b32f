/*
 * Code-behind for the keyboard configuration view; its constructor only loads the layout defined
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.Hmi.Components.Common.Keyboard
{
    /// <summary>
    /// Interaction logic for KeyboardConfigView.xaml
    /// </summary>
    public partial class KeyboardConfigView : UserControl
    {
        public KeyboardConfigView()
        {
            InitializeComponent();
        }
    }
}
