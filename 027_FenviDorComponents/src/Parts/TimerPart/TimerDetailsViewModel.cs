
/*
 * Shows the detail page for one timer item as a conductor over two child screens:
 * trigger-and-break settings first, then function settings. While the view is open it watches the
 * trigger-and-break model. Turning EnableHighSpeedTimer on gives the local device info to the bit
 * address, the word address and the seven value variables. Turning it off clears that info. After
 * either change it publishes a message so the function screen can refresh its selectors and
 * variables. Locating finds a child screen by its position in Items.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    using Caliburn.Micro;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak;
    using FenviDor.Locating;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart;

    /// <summary>
    /// 定时器实体详细界面。
    /// </summary>
    public class TimerDetailsViewModel : ConductorBase<TimerItemInfo>
    {
        #region Override

        /// <summary>
        /// The title comes from a resource key that StringParser resolves, so it follows the active
        /// language resources.
        /// </summary>
        protected override string GetTitleName()
        {
            return StringParser.Parse(@"${res:FenviDor.Components.Parts.TimerPart.TimerDetailsViewModel.DisplayName}");
        }

        /// <summary>
        /// 在此实体界面打开时调用。
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // If the view opens with the high-speed timer already on, the bit and word addresses
            // get the local device here. The value variables get it in the property handler below.
            if(Model.TimerTriggerAndBreakInfo.EnableHighSpeedTimer)
            {
                var localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                Model.TimerFunctionInfo.BitAddress.LocalDeviceInfo = localDeviceInfo;
                Model.TimerFunctionInfo.WordAddress.LocalDeviceInfo = localDeviceInfo;
            }
            // This subscription is paired with the removal in OnViewClosed, so opening the view
            // again does not stack a second handler.
            Model.TimerTriggerAndBreakInfo.PropertyChanged += TriggerAndBreakInfo_PropertyChanged;
        }

        private void TriggerAndBreakInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes on the trigger-and-break model are ignored.
            if(e.PropertyName == TimerTriggerAndBreakInfo.EnableHighSpeedTimerProperty.Name)
            {
                if (Model.TimerTriggerAndBreakInfo.EnableHighSpeedTimer)
                {
                    var localDeviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                    Model.TimerFunctionInfo.BitAddress.LocalDeviceInfo = localDeviceInfo;
                    Model.TimerFunctionInfo.WordAddress.LocalDeviceInfo = localDeviceInfo;

                    Model.TimerFunctionInfo.SettingValue.Variable.LocalDeviceInfo = localDeviceInfo;
                    Model.TimerFunctionInfo.SubtractionValue.Variable.LocalDeviceInfo = localDeviceInfo;

                    Model.TimerFunctionInfo.MinusSubtractionValue.Variable.LocalDeviceInfo = localDeviceInfo;
                    Model.TimerFunctionInfo.MaxValue.Variable.LocalDeviceInfo = localDeviceInfo;
                    Model.TimerFunctionInfo.MinusMaxValue.Variable.LocalDeviceInfo = localDeviceInfo;
                    
                    Model.TimerFunctionInfo.MinValue.Variable.LocalDeviceInfo = localDeviceInfo;
                    Model.TimerFunctionInfo.MinusMinValue.Variable.LocalDeviceInfo = localDeviceInfo;
                }
                else
                {
                    // With the flag off, all nine targets lose their LocalDeviceInfo.
                    // ClearVariable in the function screen then leaves their device ids unchanged.
                    Model.TimerFunctionInfo.BitAddress.LocalDeviceInfo = null;
                    Model.TimerFunctionInfo.WordAddress.LocalDeviceInfo = null;

                    Model.TimerFunctionInfo.SettingValue.Variable.LocalDeviceInfo = null;
                    Model.TimerFunctionInfo.SubtractionValue.Variable.LocalDeviceInfo = null;

                    Model.TimerFunctionInfo.MinusSubtractionValue.Variable.LocalDeviceInfo = null;
                    Model.TimerFunctionInfo.MaxValue.Variable.LocalDeviceInfo = null;
                    Model.TimerFunctionInfo.MinusMaxValue.Variable.LocalDeviceInfo = null;

                    Model.TimerFunctionInfo.MinValue.Variable.LocalDeviceInfo = null;
                    Model.TimerFunctionInfo.MinusMinValue.Variable.LocalDeviceInfo = null;
                }
                // The message is published only after the device info is updated, so a handler of
                // this message type, such as TimerFunctionViewModel.Handle, sees the new
                // LocalDeviceInfo values.
                EventAggregator.Publish(new DataTransmissionPart.EnableHighSpeedTimerMessage());
            }
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // These indexes depend on the constructor adding the trigger-and-break screen first
            // and the function screen second. Swapping those Add calls would send locating to the
            // wrong tab.
            if(locationFrame == TimerPartLocationTable.TimerTriggerAndBreakInfo)
            {
                return Items[0];
            }
            if(locationFrame == TimerPartLocationTable.TimerFunctionInfo)
            {
                return Items[1];
            }
            return base.LocateItem(locationFrame);
        }

        /// <summary>
        /// 在此实体页关闭时调用。
        /// </summary>
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.TimerTriggerAndBreakInfo.PropertyChanged -= TriggerAndBreakInfo_PropertyChanged;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// 创建实例。
        /// </summary>
        public TimerDetailsViewModel(TimerItemInfo model)
            : base(model, true, true, false, false)
        {
            // Add order matters: LocateItem reads Items[0] and Items[1].
            Items.Add(new TimerTriggerAndBreakViewModel(model.TimerTriggerAndBreakInfo));
            Items.Add(new TimerFunctionViewModel(model.TimerFunctionInfo));
        }

        #endregion
    }
}
