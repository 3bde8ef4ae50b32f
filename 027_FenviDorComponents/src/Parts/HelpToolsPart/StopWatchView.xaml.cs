/*
 * Builds the stopwatch part's editor as a conductor of three tabs in a fixed order: general
 * settings, graph properties and conditional display settings. Each tab is bound to its section of
 * StopWatchInfo, and the title is read from a resource string.
 */
using FenviDor.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    public class StopWatchViewModel : ComponentConductorBase<StopWatchInfo>
    {

        private GraphPropertyViewModel _graphPropertyViewModel;

        public StopWatchViewModel(StopWatchInfo item) : base(item)
        {

            Items.Add(new StopWatchNormalViewModel(Model.StopWatchNormalInfo));

            _graphPropertyViewModel = new GraphPropertyViewModel(Model.GraphProperty);
            Items.Add(_graphPropertyViewModel);

            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.StopWatch.Name}");
        }

    }
}
