/*
 * Holds the normal page settings of a data block part: the direction and sample-time choices, the
 * two display-mode flags and the largest screen extent. It also keeps the cursor data area's word
 * count equal to the words used by the channels plus two. Each DataBlockChannelsChangedMessage
 * recomputes that sum, and the sum is applied again when the cursor area's abbreviation changes
 * while the view is open.
 */
using System.ComponentModel;
using Csla;
using Torvoto.Core;
using Torvoto.Services;
using FenviDor.Components.DataSource;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.View;


namespace FenviDor.Components.Parts.DataBlockPart
{
    public class DataBlockNormalViewModel : ScreenBase<DataBlockNormalInfo>, IHandle<DataBlockChannelsChangedMessage>
    {
        /// <summary>
        /// Channel word total from the latest channels message, reused by Model_ChildChanged so it
        /// need not recount.
        /// </summary>
        private int _channelsWordCount;
        public DataBlockDirectionCollection DirectionCollection { get; set; }
        public DataBlockSampleUnitCollection SampleTimeCollection { get; set; }

        public DataBlockNormalViewModel(DataBlockNormalInfo info)
        {
            DirectionCollection = DataBlockDirectionCollection.Fetch();
            SampleTimeCollection = DataBlockSampleUnitCollection.Fetch();
            DisplayName = "${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.Name}".Parse();
            Model = info;
        }

        /// <summary>
        /// DelimitScreen and ScrollBar each set their flag only while neither flag is set, so these
        /// methods switch on at most one of them. Neither method clears a flag.
        /// </summary>
        public void DelimitScreen()
        {
            if (!Model.IsDelimitScreen&&!Model.IsScrollBar)
            {
                Model.IsDelimitScreen = true;
            }
        }

        public void ScrollBar()
        {
            if (!Model.IsDelimitScreen&&!Model.IsScrollBar)
            {
                Model.IsScrollBar = true;
            }
        }

        /// <summary>
        /// Vertical directions are limited by the HMI window height and the others by its width,
        /// minus one. For example, a width of 800 gives 799.
        /// </summary>
        public int ScreenMaxWidth
        {
            get
            {
                if (Model.Direction == DataBlockDirectionType.UpToDown || Model.Direction == DataBlockDirectionType.DownToUp)
                    return AppService.Invoke<int>("HMI.GetHMIWindowHeight") - 1;

                return AppService.Invoke<int>("HMI.GetHMIWindowWidth") - 1;
            }
        }

        #region Overrides of ScreenBase

        /// <summary>
        /// 创建视图。
        /// </summary>
        /// <returns>视图。</returns>
        protected override object CreateView()
        {
            return new DataBlockNormalView();
        }

        /// <summary>
        /// 视图激活时执行的动作。
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.ChildChanged += Model_ChildChanged;
        }

        private void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Reapplies the cached size only when the cursor area's abbreviation property changes.
            // Other child changes leave the word count alone.
            if(e.ChildObject==Model.CursorDataArea&&e.PropertyChangedArgs.PropertyName==AddressInfo.AbbreviationProperty.Name)
            Model.CursorDataArea.SetWordCount(_channelsWordCount + 2);
        }

        /// <summary>
        /// 自视图失去激活状态时执行的动作。
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.ChildChanged -= Model_ChildChanged;
        }

        #endregion

        #region IHandle<DataBlockChannelsChangedMessage> Members

        public void Handle(DataBlockChannelsChangedMessage message)
        {
            // Reset first so each message gives a fresh total, not one added to the previous
            // total.
            _channelsWordCount = 0;
            foreach (var item in message.Channels)
            {
                // A channel counts only if the field its addressing mode uses is filled:
                // SamplesCount under auto addressing, StartAddress otherwise. Example: word counts
                // 1, 2 and 2 with the last one empty give 3, and the cursor area is set to 5.
                if((item.IsAutoAddress && !item.SamplesCount.IsEmpty)
                  ||(!item.IsAutoAddress && !item.StartAddress.IsEmpty))
                _channelsWordCount += item.DataType.GetWordCount();
            }
            Model.CursorDataArea.SetWordCount(_channelsWordCount + 2);
        }
        #endregion

        #region IHelpContext Members

        public string HelpContextKey
        {
            get { return "LineChart"; }
        }

        #endregion
 
    }
}
