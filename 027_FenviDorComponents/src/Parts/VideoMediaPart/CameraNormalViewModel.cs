/*
 * Edits the normal settings of a camera component. The constructor fetches the monitoring-system
 * type and video-source collections offered as choices, attaches the given info as Model, and
 * resets a stored video-source index past the end of the source list to 0. AddressSelectorClosed
 * refreshes the abbreviations of three control addresses once the address picker has closed.
 */
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class CameraNormalViewModel : ScreenBase<CameraNormalInfo>
    {
        public FenviDor.Components.DataSource.CameraMonitoringSystemTypeCollection CameraMonitoringSystemTypeCollection { get; set; }
        public FenviDor.Components.DataSource.CameraVideoSourceCollection CameraVideoSourceCollection { get; set; }
        
        public CameraNormalViewModel(CameraNormalInfo info)
        {
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.NormalName}");
            CameraMonitoringSystemTypeCollection = FenviDor.Components.DataSource.CameraMonitoringSystemTypeCollection.Fetch();
            CameraVideoSourceCollection = FenviDor.Components.DataSource.CameraVideoSourceCollection.Fetch();
            Model = info;
            
            // Example: with 3 sources, an index of 3 or more becomes 0, indices 0 to 2 stay as
            // they are, and negative values pass through unchanged.
            Model.VideoSource = (Model.VideoSource > CameraVideoSourceCollection.Count - 1) ? 0 : Model.VideoSource;
            
        }
        protected override object CreateView()
        {
            return new CameraNormalView(); 
        }
        
        public void AddressSelectorClosed()
        {
            Model.OpenAndClose.UpdateAbbreviation();
            Model.ChannelSwitchControl.UpdateAbbreviation();
            Model.BitAddressControl.UpdateAbbreviation();
        }
    }
}
