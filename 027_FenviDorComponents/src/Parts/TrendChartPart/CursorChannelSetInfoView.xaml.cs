/*
 * Code-behind for the cursor channel settings view; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.TrendChartPart
{
    public partial class CursorChannelSetInfoView : UserControl
    {
        public CursorChannelSetInfoView()
        {
            InitializeComponent();
        }
    }
}
