/*
 * Builds the property editor for a media player component as a conductor of three child view
 * models: normal settings, a preview, and display settings with conditions. The constructor adds
 * them in that order. The normal-settings child is resolved from the IoC container and loaded from
 * the model using the current project's services. LocateItem maps MediaPlayerLocationTable frames
 * to the matching child so a caller can jump to that tab, and defers to the base for any other
 * frame.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.View;
using System.Linq;
using System.Windows;

namespace FenviDor.Components.Parts.MediaPlayerPart
{
    [ImmutableKey("MediaPlayerView")]
    public class MediaPlayerViewModel : ComponentConductorBase<MediaPlayerInfo>
    {
        public MediaPlayerViewModel(MediaPlayerInfo model)
            : base(model)
        {
            Items.Add(GetMediaPlayerNormalViewModel(model, HmiServices.ProjectService.CurrentProject));
            Items.Add(new MediaPlayerPreviewViewModel());
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:HMI_Component_MediaPlayer}");
        }
        protected override object CreateView()
        {
            return new ConductorBaseView(false, new Thickness(8), null, false);
        }
        /// <summary>
        /// The project must not be null, because its device and address-label services are read to
        /// load the normal settings.
        /// </summary>
        private static MediaPlayerNormalViewModel GetMediaPlayerNormalViewModel(MediaPlayerInfo model, [NotNull] IHmiProject project)
        {
            var children = IoC.Resolve<MediaPlayerNormalViewModel>();
            children.Model = IoC.Resolve<MediaPlayerNormalInfo>().Load(model.NormalSettings, project.Services.DeviceService, project.Services.AddressLabelService);
            return children;
        }
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == MediaPlayerLocationTable.NormalSettings)
            {
                // First throws if no child of that type exists, but the constructor always adds
                // one.
                return Items.First(t => t is MediaPlayerNormalViewModel);
            }
            if (locationFrame == MediaPlayerLocationTable.DisplaySettings)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            return base.LocateItem(locationFrame);
        }
    }
}
