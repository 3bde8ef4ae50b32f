/*
 * Supplies the stopwatch part's general tab. The view model sets a resource-based tab name and
 * wraps the StopWatchNormalInfo, and CreateView returns the matching XAML user control.
 */
using System.Windows.Controls;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    public class StopWatchNormalViewModel : ScreenBase<StopWatchNormalInfo>
    {
        public StopWatchNormalViewModel(StopWatchNormalInfo info)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.NormalName}");
            Model = info;
        }

        protected override object CreateView()
        {
            return new StopWatchNormalView();
        }
    }

    public partial class StopWatchNormalView : UserControl
    {
        public StopWatchNormalView()
        {
            InitializeComponent();
        }
    }
}
