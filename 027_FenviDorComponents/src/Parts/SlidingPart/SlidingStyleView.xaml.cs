/*
 * Code-behind for the slider style dialog; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.DataSource;

namespace FenviDor.Components.Parts.SlidingPart
{
    public partial class SlidingStyleView
    {
        public SlidingStyleView()
        {
            InitializeComponent();
        }
    }
}
