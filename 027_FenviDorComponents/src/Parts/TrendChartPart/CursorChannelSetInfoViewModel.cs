/*
 * View model for a sampling channel's cursor settings panel. The constructor stores the edited
 * channel as Model, together with the full channel list and a display language. Both of those
 * properties raise change notifications, so bound views refresh.
 */
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.View;
namespace FenviDor.Components.Parts.TrendChartPart
{
    public class CursorChannelSetInfoViewModel : ScreenBase<SamplingChannelConfigureInfo>
    {
        private CursorChannelSetInfoView cursorChannelSetInfo;

        /// <summary>
        /// Keeps the created view in a field as well as returning it to the screen framework.
        /// </summary>
        protected override object CreateView()
        {
            cursorChannelSetInfo = new CursorChannelSetInfoView();
            return cursorChannelSetInfo;
        }

        public int DisplayLanguage
        {
            get { return this.displayLanguage; }
            set
            {
                this.displayLanguage = value;
                NotifyOfPropertyChange(() => this.DisplayLanguage);
            }
        }
        int displayLanguage;

        public SamplingChannelConfigureInfoList ChannelConfigureInfo
        {
            get { return this.channelConfigureInfo; }
            set
            {
                this.channelConfigureInfo = value;
                NotifyOfPropertyChange(() => this.ChannelConfigureInfo);
            }
        }
        FenviDor.Hmi.Components.Parts.SamplingChannel.SamplingChannelConfigureInfoList channelConfigureInfo;

        /// <summary>
        /// Assigns through the properties rather than the fields, so the initial values also raise
        /// change notifications.
        /// </summary>
        public CursorChannelSetInfoViewModel(SamplingChannelConfigureInfoList configures, SamplingChannelConfigureInfo channelConfigureInfo, int displayLanguage)
        {
            this.Model = channelConfigureInfo;
            this.ChannelConfigureInfo = configures;
            this.DisplayLanguage = displayLanguage;
        }

        public void LanguageChanged()
        {
        }
    }
}
