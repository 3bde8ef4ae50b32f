/*
 * Groups the property pages of a streaming media component: general settings, video, graph
 * property and display settings, each bound to part of the StreamingMediaInfo. Its title comes
 * from GetTitleName, which returns a resource string parsed once, when the type is first used.
 */
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using System.Windows;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class StreamingMediaViewModel : ComponentConductorBase<StreamingMediaInfo>
    {
        private SwitchPart.GraphPropertyViewModel _graphPropertyViewModel;
        private static string TITLE_NAME = StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePiece.TITLE_NAME}");
        public StreamingMediaViewModel(StreamingMediaInfo item) : base(item)
        {
            Items.Add(new StreamingMediaNormalViewModel(Model.NormalInfo));
            Items.Add(new VideoViewModel(Model.VideoInfo));
            _graphPropertyViewModel = new SwitchPart.GraphPropertyViewModel(Model.GraphProperty);
            Items.Add(_graphPropertyViewModel);
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return TITLE_NAME;
        }
        
    }
}
