/*
 * Builds the dialog for one timed data-transmission item as a conductor over three child panels.
 * Each panel is bound to one part of the same item model: trigger and break, transmission
 * settings, and notice. DataTransmissionMainViewModel creates it for both adding and editing and
 * shows it as a modal dialog. LocateItem picks a panel by its position in Items, so the
 * constructor's add order is what ties a location frame to a panel.
 */
using Torvoto;
using ICSharpCode.Core;
using FenviDor.View;
using FenviDor.Model;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using Caliburn.Micro;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.Notice;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Components.Parts.TimerPart;


namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 定时传送配置视图的ViewModel，所本身继承于ConductorBase对象，用于管理下面的设置面板。
    /// </summary>
    [ImmutableKey("TransmissionItemView")]
    public class DataTransmissionDetailsViewModel : ConductorBase<DataTransmissionItemInfo>
    {
        #region ctor
        /// <summary>
        /// 初始化DataTransmissionDetailsViewModel的实例
        /// </summary>
        public DataTransmissionDetailsViewModel(DataTransmissionItemInfo model)
            : base(model, false, false, false, false)
        {
            // LocateItem relies on the order of these three adds: index 0 is trigger and break, 1
            // is the transmission settings, and 2 is the notice panel.
            Items.Add(new TimerTriggerAndBreakViewModel(model.TriggerAndBreakInfo));
            Items.Add(new DataTransmissionItemViewModel(model.DataTransmissionSetInfo));
            Items.Add(new DataTransmissionNoticeViewModel(model.DataTransmissionNoticeInfo));
        }
        #endregion
        #region override members
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.Item}");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
        }

        /// <summary>
        /// Frames other than these three fall through to the base lookup.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == DataTransmissionListLocationTable.DataTransmissionLocation.TriggerAndBreakInfo)
            {
                return Items[0];
            }

            if (locationFrame == DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionSetInfo)
            {
                return Items[1];
            }

            if (locationFrame == DataTransmissionListLocationTable.DataTransmissionLocation.DataTransmissionNoticeInfo)
            {
                return Items[2];
            }

            return base.LocateItem(locationFrame);
        }


        protected override void OnViewClosed()
        {
            base.OnViewClosed();
        }


        #endregion
    }
}
