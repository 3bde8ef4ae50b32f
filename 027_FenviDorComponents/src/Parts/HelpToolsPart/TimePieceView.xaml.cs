/*
 * Builds the time-piece part's editor as a conductor of four tabs in a fixed order: general
 * settings, function settings, graph properties and conditional display settings. Each tab is
 * bound to its section of TimePieceInfo.
 */
using FenviDor.Components.Parts.SwitchPart;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    public class TimePieceViewModel : ComponentConductorBase<TimePieceInfo>
    {

        private GraphPropertyViewModel _graphPropertyViewModel;

        /// <summary>
        /// The title resource is parsed once per type and shared by every instance.
        /// </summary>
        private static string TITLE_NAME = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePiece.TitleName}");

        public TimePieceViewModel(TimePieceInfo item) : base(item)
        {
            Items.Add(new TimePieceNormalViewModel(Model.TimePieceNormalInfo));
            Items.Add(new TimePieceFunctionViewModel(Model.TimePieceFunctionInfo));
            _graphPropertyViewModel = new GraphPropertyViewModel(Model.GraphProperty);
            Items.Add(_graphPropertyViewModel);
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }

        protected override string GetTitleName()
        {
            return TITLE_NAME;
        }
    }
}
