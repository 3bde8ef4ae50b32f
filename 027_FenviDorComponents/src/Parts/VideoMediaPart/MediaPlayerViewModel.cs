/*
 * Groups the property pages of a media player component. It wraps one MediaPlayerInfo and adds the
 * file list, play control, graph property, control settings (with ControlSettings.All) and display
 * settings pages in that order, each bound to the matching part of the model.
 */
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using System.Windows;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class MediaPlayerViewModel : ComponentConductorBase<MediaPlayerInfo>
    {
        private SwitchPart.GraphPropertyViewModel _graphPropertyViewModel;

        public MediaPlayerViewModel(MediaPlayerInfo item) : base(item)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerViewModel.DisplayName}");

            Items.Add(new MediaPlayerCommonViewModel(Model.CommonInfo));
            Items.Add(new PlayControlViewModel(Model.PlayControl));
            _graphPropertyViewModel = new SwitchPart.GraphPropertyViewModel(Model.GraphProperty);
            Items.Add(_graphPropertyViewModel);
            Items.Add(new ControlSettingsPropertyViewModel(Model.ControlSettingsProperty, ControlSettings.All));
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }
             
    }
}
