/*
 * The code-behind of a UserControl. It loads its XAML and exposes an ExtendedPropertyAction
 * dependency property, which has no metadata and defaults to null, for the view to bind against.
 * It also exposes a list of basic window numbers for the XAML to use.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Services.Fs;
using FenviDor.Hmi;
using FenviDor.Hmi.Main;
using FenviDor.Hmi.Controls;
using FenviDor.Hmi.Address;
using Caliburn.Micro;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// ExtendedPropertyActionControl.xaml 的交互逻辑
    /// </summary>
    public partial class ExtendedPropertyActionControl : UserControl
    {
        public ExtendedPropertyActionControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty ExtendedPropertyActionProperty =
            DependencyProperty.Register(
                "ExtendedPropertyAction",
                typeof(ExtendedPropertyAction),
                typeof(ExtendedPropertyActionControl));
        public ExtendedPropertyAction ExtendedPropertyAction
        {
            get
            {
                return (ExtendedPropertyAction)GetValue(ExtendedPropertyActionProperty);
            }
            set
            {
                SetValue(ExtendedPropertyActionProperty, value);
            }
        }

        public WindowsNumberCollection WindowsNumberList
        {
            get
            {
                // The getter keeps nothing, so every read calls WindowsNumberCollection.Fetch
                // again for basic windows.
                return WindowsNumberCollection.Fetch(FenviDor.Hmi.Window.WindowType.Basic);
            }
        }
    }
}
