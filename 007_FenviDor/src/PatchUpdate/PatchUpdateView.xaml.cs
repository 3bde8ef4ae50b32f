/*
 * Code-behind for the patch update view; its constructor only loads the markup through
 * InitializeComponent.
 */
using FenviDor.Basic;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;

namespace FenviDor.PatchUpdate
{
    /// <summary>
    /// Interaction logic for PatchUpdateView.xaml
    /// </summary>
    public partial class PatchUpdateView
    {
        public PatchUpdateView()
        {
            InitializeComponent();
        }
    }
}
