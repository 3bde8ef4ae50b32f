/*
 * Conductor for a camera component's property editor. It adds four tabs in order: normal camera
 * settings, video, graph properties and display settings, each built from the matching part of the
 * CameraInfo model.
 */
using Caliburn.Micro;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.VideoMediaPart;
using FenviDor.Locating;
using FenviDor.View;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class CameraViewModel : ComponentConductorBase<CameraInfo>
    {
        private GraphPropertyViewModel _graphPropertyViewModel;
        public CameraViewModel(CameraInfo item)
            : base(item)
        {
            Items.Add(new CameraNormalViewModel(Model.CameraNormalInfo));
            Items.Add(new VideoViewModel(Model.VideoInfo));
            _graphPropertyViewModel = new GraphPropertyViewModel(Model.GraphProperty);
            Items.Add(_graphPropertyViewModel);
            Items.Add(new Components.Parts.DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }

        protected override string GetTitleName()
        {
            // The title comes from a resource key resolved by the string parser, not from the
            // model.
            return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraViewModel.Name}");
        }
        
    }
}
