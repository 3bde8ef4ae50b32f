/*
 * Code-behind for the automatic-calculation action view; it only builds the component tree defined
 * in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Csla.Xaml;
using FenviDor.Hmi.Locating;
using FenviDor.Services;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public partial class AutoCaculateOperationView : UserControl
    {
        public AutoCaculateOperationView()
        {
            this.InitializeComponent();
        }
    }
}
