/*
 * Edits a timer's function settings and keeps the seven value variables in line with the word
 * address and with the local-device restriction. When the word address changes while the view is
 * open, each value variable whose DataType can be written takes the word address's data type.
 * Data-type editing is switched on only around those copies. When an EnableHighSpeedTimerMessage
 * arrives, the bit and word address selectors on the view are re-checked and re-assigned. Any
 * value variable bound to another device is also moved onto the local one.
 */
namespace FenviDor.Components.Parts.TimerPart
{
    using System.ComponentModel;
    using Caliburn.Micro;
    using Csla.Core;
    using Torvoto.Services;
    using FenviDor.Components.Graphicses;
    using FenviDor.Components.Parts.DataTransmissionPart;
    using FenviDor.Components.Parts.TimerPart.DataSource;
    using FenviDor.Hmi.Models.Components.Parts.TimerPart.Function;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using FenviDor.HMI.Controls;

    /// <summary>
    /// 定时器功能。
    /// </summary>
    public class TimerFunctionViewModel : ScreenBase<TimerFunctionInfo>, Torvoto.Services.IHandle<EnableHighSpeedTimerMessage>
    {
        /// <summary>
        /// Filled once in the constructor by Fetch.
        /// </summary>
        public TimerFunctionSettingCollection TimerFunctionSettingCollection { get; set; }
        public ScaleValueTypeCollection ScaleValueTypeCollection { get; set; }

        public TimerFunctionViewModel(TimerFunctionInfo model)
        {
            DisplayName = StringParser.Parse(@"${res:FenviDor.Components.Parts.TimerPart.TimerFunction.Name}");            
            TimerFunctionSettingCollection = TimerFunctionSettingCollection.Fetch();
            ScaleValueTypeCollection = ScaleValueTypeCollection.Fetch();
            Model = model;
            // Must run after Model is set, because it writes through Model. From here on,
            // DataTypeIsEnabled is false for all seven variables except during a word-address
            // change.
            DisEnableDataType();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == TimerFunctionInfo.WordAddressProperty.Name)
            {
                // The flags go on before the copies and back off after them. Example: a word
                // address of data type D gives D to each of the seven variables that
                // CanWriteProperty allows, while a variable that refuses keeps its old type. All
                // seven still end with DataTypeIsEnabled false.
                EnableDataType();
                if (Model.SettingValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.SettingValue.Variable.DataType = Model.WordAddress.DataType;
                if (Model.SubtractionValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.SubtractionValue.Variable.DataType = Model.WordAddress.DataType;
                if (Model.MinValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.MinValue.Variable.DataType = Model.WordAddress.DataType;
                if (Model.MaxValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.MaxValue.Variable.DataType = Model.WordAddress.DataType;

                if (Model.MinusSubtractionValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.MinusSubtractionValue.Variable.DataType = Model.WordAddress.DataType;
                if (Model.MinusMinValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.MinusMinValue.Variable.DataType = Model.WordAddress.DataType;
                if (Model.MinusMaxValue.Variable.CanWriteProperty(AddressInfo.DataTypeProperty))
                    Model.MinusMaxValue.Variable.DataType = Model.WordAddress.DataType;

                DisEnableDataType();
            }
        }

        /// <summary>
        /// 禁用编辑数据类型。
        /// </summary>
        private void DisEnableDataType()
        {
            Model.SettingValue.Variable.DataTypeIsEnabled = false;
            Model.SubtractionValue.Variable.DataTypeIsEnabled = false;
            Model.MinValue.Variable.DataTypeIsEnabled = false;
            Model.MaxValue.Variable.DataTypeIsEnabled = false;
            Model.MinusSubtractionValue.Variable.DataTypeIsEnabled = false;
            Model.MinusMinValue.Variable.DataTypeIsEnabled = false;
            Model.MinusMaxValue.Variable.DataTypeIsEnabled = false;
        }

        /// <summary>
        /// 启用编辑数据类型。
        /// </summary>
        private void EnableDataType()
        {
            Model.SettingValue.Variable.DataTypeIsEnabled = true;
            Model.SubtractionValue.Variable.DataTypeIsEnabled = true;
            Model.MinValue.Variable.DataTypeIsEnabled = true;
            Model.MaxValue.Variable.DataTypeIsEnabled = true;
            Model.MinusSubtractionValue.Variable.DataTypeIsEnabled = true;
            Model.MinusMinValue.Variable.DataTypeIsEnabled = true;
            Model.MinusMaxValue.Variable.DataTypeIsEnabled = true;
        }

        #region Override

        protected override object CreateView()
        {
          // Handle depends on this concrete type when it casts GetView().
          return new TimerFunctionView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is removed again in OnViewClosed, so word-address changes made while the
            // view is closed do not retype the variables.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        #endregion

        public void Handle(EnableHighSpeedTimerMessage message)
        {
            // The cast gives access to the BA and WA selectors of the view that CreateView built.
            var view = GetView() as TimerFunctionView;
            RefreshAddressSelector(view.BA);
            RefreshAddressSelector(view.WA);

            // This runs after TimerDetailsViewModel has set or cleared LocalDeviceInfo, so each
            // check below sees the new state.
            ClearVariable(Model.SettingValue.Variable);
            ClearVariable(Model.SubtractionValue.Variable);
            ClearVariable(Model.MinusSubtractionValue.Variable);
            ClearVariable(Model.MaxValue.Variable);
            ClearVariable(Model.MinusMaxValue.Variable);
            ClearVariable(Model.MinValue.Variable);
            ClearVariable(Model.MinusMinValue.Variable);
        }

        private void RefreshAddressSelector(AddressSelector addrs)
        {
            AddressInfo addr = null;
            // The rules tied to IsLabelAddressProperty are checked again on the current address
            // before it is put back. A null address skips the check.
            addr = addrs.Address;
            if (addr != null)
                addr.CheckRules(AddressInfo.IsLabelAddressProperty);
            // Assigning null and then the same instance gives the selector two separate
            // assignments instead of one with an unchanged value.
            addrs.Address = null;
            addrs.Address = addr;
        }

        /// <summary>
        /// 清空不符合限制的变量（因为变量地址只能操作本地的）。
        /// </summary>
        private void ClearVariable(AddressInfo var)
        {
            // Nothing changes when LocalDeviceInfo is null (high-speed timer off) or when the
            // device ids already match. Example: DeviceId 3 with a local DeviceId of 1 becomes 1
            // and loses its abbreviation. DeviceId 1 with a local DeviceId of 1 is left as it is.
            if (var.LocalDeviceInfo != null && var.DeviceId != var.LocalDeviceInfo.DeviceId)
            {
                var.DeviceId = var.LocalDeviceInfo.DeviceId;
                var.ClearAbbreviation();
            }
        }

        public string HelpContextKey
        {
            // A constant key, the same for every timer.
            get { return "TimerFunctions"; }
        }
    }
}
