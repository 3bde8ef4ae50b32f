/*
 * Screen that edits a PlayControlInfo: it sets a localized display name, holds the model and
 * creates a PlayControlView when a view is needed.
 */
using ICSharpCode.Core;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.View;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class PlayControlViewModel : ScreenBase<PlayControlInfo>
    {
        public PlayControlViewModel(PlayControlInfo model)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.PlayControlViewModel.DisplayName}");
            Model = model;
        }

        
        protected override object CreateView()
        {
            return new PlayControlView();
        }
    }
}
