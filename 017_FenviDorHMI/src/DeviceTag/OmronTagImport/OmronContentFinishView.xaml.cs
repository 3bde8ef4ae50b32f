/*
 * Code-behind for the WPF user control that OmronContentFinishViewModel.CreateView builds as the
 * tag-selection dialog's view; the constructor only loads the XAML layout through
 * InitializeComponent, and all behaviour lives in the view model.
 */
using Caliburn.Micro;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using Torvoto.Presentation.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using FenviDor.Macro;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    /// <summary>
    /// Interaction logic for OmronContentFinishView.xaml
    /// </summary>
    public partial class OmronContentFinishView : UserControl
    {
        public OmronContentFinishView()
        {
            InitializeComponent();
        }
    }
}
