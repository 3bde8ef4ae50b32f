/*
 * Drives the add-or-edit dialog for one MQTT monitor point around a MqttAddressMonitorPointInfo
 * model. When the model's address type, data type, digit counts or conversion mode change, it
 * rebuilds the allowed data types, the field visibilities and the limit bounds, then re-evaluates
 * whether OK may be pressed. IsOkEnabled checks the name, device, address range, limits and
 * dead-zone precision against the current model and the database. OKCommand serializes the
 * variable address to JSON. It inserts a new row or updates the existing one, depending on the tag
 * id captured at construction, and closes the dialog with a true result on success.
 */
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace FenviDor.HMI.Controls
{
    public class AddUpdateMqttMonitorPointViewModel : ScreenBase<MqttAddressMonitorPointInfo>
    {
        /// <summary>
        /// Data type choices offered to the user, keyed by enum value with localized labels;
        /// GetDaratypes replaces the whole dictionary each time.
        /// </summary>
        private ObservableDictionary<DataType, string> _dataTypes;
        /// <summary>
        /// The visibility fields hold Visibility enum names as strings, "Visible" or "Collapsed",
        /// for binding.
        /// </summary>
        private string _unitVisibility;
        private string _decimalMaxMinVisibility;
        private string _gainOffsetValueVisibility;
        private string _numsShowMessageVisibility;
        private string _proportionShowMessageVisibility;
        /// <summary>
        /// Bounds for the upper and lower limit inputs; both pairs always receive the same min and
        /// max for the current type and digit counts.
        /// </summary>
        private decimal _valueUpderMax;
        private decimal _valueUpderMin;
        private decimal _valueLowerMax;
        private decimal _valueLowerMin;
        /// <summary>
        /// Tag id taken at construction: zero makes OKCommand insert a new point, any other value
        /// updates the point with that id.
        /// </summary>
        private int tagId;
        /// <summary>
        /// Word data type remembered while the address type is Bit, so switching back to
        /// Word can restore it.
        /// </summary>
        private DataType _dataType;

        private AddUpdateMqttMonitorPointView _view;

        public ObservableDictionary<DataType, string> DataTypes
        {
            get { return _dataTypes; }
            set
            {
                if (_dataTypes == value) return;
                _dataTypes = value;
                NotifyOfPropertyChange(() => DataTypes);
            }
        }
        public ObservableCollection<string> EncodeSource { get; set; }
        public string UnitVisibility
        {
            get { return _unitVisibility; }
            set
            {
                if (_unitVisibility == value) return;
                _unitVisibility = value;
                NotifyOfPropertyChange(() => UnitVisibility);
            }
        }
        public string DecimalMaxMinVisibility
        {
            get { return _decimalMaxMinVisibility; }
            set
            {
                if (_decimalMaxMinVisibility == value) return;
                _decimalMaxMinVisibility = value;
                NotifyOfPropertyChange(() => DecimalMaxMinVisibility);
            }
        }
        public string GainOffsetValueVisibility
        {
            get { return _gainOffsetValueVisibility; }
            set
            {
                if (_gainOffsetValueVisibility == value) return;
                _gainOffsetValueVisibility = value;
                NotifyOfPropertyChange(() => GainOffsetValueVisibility);
            }
        }
        public string NumsShowMessageVisibility
        {
            get { return _numsShowMessageVisibility; }
            set
            {
                if (_numsShowMessageVisibility == value) return;
                _numsShowMessageVisibility = value;
                NotifyOfPropertyChange(() => NumsShowMessageVisibility);
            }
        }
        public string ProportionShowMessageVisibility
        {
            get { return _proportionShowMessageVisibility; }
            set
            {
                if (_proportionShowMessageVisibility == value) return;
                _proportionShowMessageVisibility = value;
                NotifyOfPropertyChange(() => ProportionShowMessageVisibility);
            }
        }
        public decimal ValueUpderMax
        {
            get { return _valueUpderMax; }
            set
            {
                if (_valueUpderMax == value) return;
                _valueUpderMax = value;
                NotifyOfPropertyChange(() => ValueUpderMax);
            }
        }
        public decimal ValueUpderMin
        {
            get { return _valueUpderMin; }
            set
            {
                if (_valueUpderMin == value) return;
                _valueUpderMin = value;
                NotifyOfPropertyChange(() => ValueUpderMin);
            }
        }
        public decimal ValueLowerMax
        {
            get { return _valueLowerMax; }
            set
            {
                if (_valueLowerMax == value) return;
                _valueLowerMax = value;
                NotifyOfPropertyChange(() => ValueLowerMax);
            }
        }
        public decimal ValueLowerMin
        {
            get { return _valueLowerMin; }
            set
            {
                if (_valueLowerMin == value) return;
                _valueLowerMin = value;
                NotifyOfPropertyChange(() => ValueLowerMin);
            }
        }
        /// <summary>
        /// Set true only after a successful database write, just before the dialog closes.
        /// </summary>
        public bool IsOk { get; set; }

        public AddUpdateMqttMonitorPointViewModel(MqttAddressMonitorPointInfo mqttAddressMonitorPointInfo)
        {
            IsOk = false;
            Model = mqttAddressMonitorPointInfo;
            tagId = mqttAddressMonitorPointInfo.TagId;
            // The type list follows the address type of the variable address, not
            // Model.AddressType.
            GetDaratypes(Model.VariableAddress.AddressType);
            // EncodeSource must exist before ShowHide runs, because ShowHide looks up Model.Encode
            // in it for String points.
            EncodeSource = new ObservableCollection<string>();
            EncodeSource.Add("Unicode");
            EncodeSource.Add("ASCII");
            EncodeSource.Add("GB2312");

            this.NotifyOfPropertyChange("EncodeSource");
            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Please.select.Monitor.Point}");
            // Both range warnings start hidden; EnabledCheck shows at most one of them, on the
            // first inverted range.
            NumsShowMessageVisibility = Visibility.Collapsed.ToString();
            ProportionShowMessageVisibility = Visibility.Collapsed.ToString();
            // ShowHide sets the starting field visibility and GetMaxGetMin the starting limit
            // bounds for the model's current type.
            ShowHide();
            GetMaxGetMin();
        }
        /// <summary>
        /// 获取进行数据类型限制的最大最小值
        /// </summary>
        private void GetMaxGetMin()
        {
            object min;
            object max;
            // The helper returns the bounds as objects, so each is converted to decimal before it
            // is stored.
            DataTypeHelper.GetMinMaxValue(out min, out max, Model.IntergerPlace, Model.DecimalPlace, Model.DataType);
            ValueUpderMax = Convert.ToDecimal(max);
            ValueUpderMin = Convert.ToDecimal(min);
            ValueLowerMax = Convert.ToDecimal(max);
            ValueLowerMin = Convert.ToDecimal(min);
        }
        /// <summary>
        /// Handles model edits in a fixed order: address-type switching, then limit recalculation,
        /// then visibility refresh. IsOkEnabled is re-notified at the end for every property name,
        /// including names not handled above.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AddressType")
            {
                // Both branches reset the same variable-address display flags and turn address
                // referencing off. They differ only in the address type, the type list and how the
                // data type is set.
                if (Model.AddressType == AddressType.Word)
                {
                    Model.VariableAddress.AddressType = AddressType.Word;
                    Model.VariableAddress.DataTypeIsVisible = false;
                    Model.VariableAddress.WordCountIsVisible = false;
                    Model.VariableAddress.SpeedIsVisible = false;
                    Model.VariableAddress.SysRegIsVisible = false;
                    Model.VariableAddress.UseAddressReferenceIsVisible = false;
                    Model.VariableAddress.UseStationReferenceIsVisible = false;
                    Model.VariableAddress.UseAddressReference = false;
                    Model.VariableAddress.AddressLabelIsVisible = false;
                    GetDaratypes(Model.VariableAddress.AddressType);
                    // Restores the type remembered when the point last switched to Bit. If the
                    // point starts as Word, _dataType is still the default value.
                    Model.DataType = _dataType;
                    _dataType = Model.DataType;
                }
                else
                {
                    Model.VariableAddress.AddressType = AddressType.Bit;
                    Model.VariableAddress.DataTypeIsVisible = false;
                    Model.VariableAddress.WordCountIsVisible = false;
                    Model.VariableAddress.SpeedIsVisible = false;
                    Model.VariableAddress.SysRegIsVisible = false;
                    Model.VariableAddress.UseAddressReferenceIsVisible = false;
                    Model.VariableAddress.UseStationReferenceIsVisible = false;
                    Model.VariableAddress.UseAddressReference = false;
                    Model.VariableAddress.AddressLabelIsVisible = false;
                    GetDaratypes(Model.VariableAddress.AddressType);
                    // Remembers the Word type before forcing Bool. Setting Int16 first makes the
                    // final Bool assignment a real change even when the type is already Bool.
                    _dataType = Model.DataType;
                    Model.DataType = DataType.Int16;
                    Model.DataType = DataType.Bool;
                }
            }
            if (e.PropertyName == "IntergerPlace" || e.PropertyName == "DecimalPlace" || e.PropertyName == "DataType" || e.PropertyName == "Conversion")
            {
                // In conversion mode 1, MaxValue and MinValue are overwritten with the widest
                // range the type and digit counts allow, so a type or digit-count change replaces
                // limits the user typed.
                if (Model.Conversion == 1)
                {
                    if (Model.DataType != DataType.String || Model.DataType != DataType.Bool)
                    {
                        object min;
                        object max;
                        DataTypeHelper.GetMinMaxValue(out min, out max, Model.IntergerPlace, Model.DecimalPlace, Model.DataType);
                        ValueUpderMax = Convert.ToDecimal(max);
                        ValueUpderMin = Convert.ToDecimal(min);
                        Model.MaxValue = ValueUpderMax.ToString();
                        ValueLowerMax = Convert.ToDecimal(max);
                        ValueLowerMin = Convert.ToDecimal(min);
                        Model.MinValue = ValueLowerMin.ToString();
                    }
                }
            }
            // After a type change the digit counts reset to 4 integer and 0 decimal places; these
            // assignments run after this event's limit recalculation above.
            if (e.PropertyName == "DataType")
            {
                ShowHide();
                Model.IntergerPlace = 4;
                Model.DecimalPlace = 0;
            }
            if (e.PropertyName == "Conversion")
            {
                ShowHide();
            }
            if (e.PropertyName == "ReadWriteType")
            {
                ShowHide();
            }
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        /// <summary>
        /// Maps data type and conversion mode to visible input groups. String and Bool hide unit,
        /// limits and gain/offset. Numeric types show the unit, and Conversion 0 shows neither
        /// group, 1 shows the min/max limits and 2 shows gain and offset. Any other Conversion
        /// value leaves those two visibilities unchanged.
        /// </summary>
        private void ShowHide()
        {
            if (Model.DataType == DataType.String || Model.DataType == DataType.Bool)
            {
                UnitVisibility = Visibility.Collapsed.ToString();
                DecimalMaxMinVisibility = Visibility.Collapsed.ToString();
                GainOffsetValueVisibility = Visibility.Collapsed.ToString();
                // A String point whose Encode is not one of the three listed names, null included,
                // falls back to Unicode.
                if (Model.DataType == DataType.String && EncodeSource.FirstOrDefault(x => x == Model.Encode) == null)
                {
                    Model.Encode = "Unicode";
                }
            }
            else
            {
                UnitVisibility = Visibility.Visible.ToString();
                if (Model.Conversion == 0)
                {
                    DecimalMaxMinVisibility = Visibility.Collapsed.ToString();
                    GainOffsetValueVisibility = Visibility.Collapsed.ToString();
                }
                else if (Model.Conversion == 1)
                {
                    DecimalMaxMinVisibility = Visibility.Visible.ToString();
                    GainOffsetValueVisibility = Visibility.Collapsed.ToString();
                }
                else if (Model.Conversion == 2)
                {
                    DecimalMaxMinVisibility = Visibility.Collapsed.ToString();
                    GainOffsetValueVisibility = Visibility.Visible.ToString();
                }
            }
        }

        /// <summary>
        /// Bit only offers Bool, and Word offers the numeric, BCD, float and string types. Any
        /// other address type leaves the list empty.
        /// </summary>
        private void GetDaratypes(AddressType addressType)
        {
            // A new dictionary replaces the old one, so the bound list is swapped through the
            // DataTypes change notification.
            DataTypes = new ObservableDictionary<DataType, string>();
            switch (addressType)
            {
                case AddressType.Bit:
                    DataTypes.Add(DataType.Bool, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}"));
                    break;
                case AddressType.Word:
                    DataTypes = new ObservableDictionary<DataType, string>();
                    DataTypes.Add(DataType.UInt16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}"));
                    DataTypes.Add(DataType.Int16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}"));
                    DataTypes.Add(DataType.UInt32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}"));
                    DataTypes.Add(DataType.Int32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}"));
                    DataTypes.Add(DataType.BCD16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}"));
                    DataTypes.Add(DataType.BCD32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}"));
                    DataTypes.Add(DataType.Single, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}"));
                    DataTypes.Add(DataType.String, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}"));
                    break;
            }
        }

        /// <summary>
        /// Any child change of the model only re-evaluates the OK button state.
        /// </summary>
        private void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => IsOkEnabled);
        }

        protected override object CreateView()
        {
            _view = new AddUpdateMqttMonitorPointView();
            return _view;
        }

        /// <summary>
        /// /确定
        /// </summary>
        public bool IsOkEnabled
        {
            get { return EnabledCheck(); }
        }

        /// <summary>
        /// Runs on every read of IsOkEnabled and changes state as it goes. It hides both range
        /// messages, fills empty MinValue, MaxValue, MinProportion and MaxProportion with "0", and
        /// shows a message when a range is inverted. Checks run in order, and the first failure
        /// returns false.
        /// </summary>
        private bool EnabledCheck()
        {
            NumsShowMessageVisibility = Visibility.Collapsed.ToString();
            ProportionShowMessageVisibility = Visibility.Collapsed.ToString();
            if (Model.Conversion == 1)
            {
                if (Model.DataType != DataType.String || Model.DataType != DataType.Bool)
                {
                    if (string.IsNullOrEmpty(Model.MinValue))
                        Model.MinValue = "0";
                    if (string.IsNullOrEmpty(Model.MaxValue))
                        Model.MaxValue = "0";
                    // Example: two empty limits become "0" and "0", and 0 <= 0 fails because max
                    // must be strictly greater, so OK stays disabled and the range message
                    // appears.
                    if (Convert.ToDecimal(Model.MaxValue) <= Convert.ToDecimal(Model.MinValue))
                    {
                        NumsShowMessageVisibility = Visibility.Visible.ToString();
                        return false;
                    }
                    if (string.IsNullOrEmpty(Model.MinProportion))
                        Model.MinProportion = "0";
                    if (string.IsNullOrEmpty(Model.MaxProportion))
                        Model.MaxProportion = "0";
                    if (Convert.ToDecimal(Model.MaxProportion) <= Convert.ToDecimal(Model.MinProportion))
                    {
                        ProportionShowMessageVisibility = Visibility.Visible.ToString();
                        return false;
                    }
                }
            }
            // The name must be non-blank after trimming, and any row returned for the trimmed name
            // and this tag id disables OK.
            if (string.IsNullOrWhiteSpace(Model.Name.Trim())) return false;
            if (FenviDor.DAL.IotMqttDAL.GetIotMqttMonitorPointByName(Model.Name.Trim(), Model.TagId).Rows.Count > 0) return false;
            // The 40-character limit is checked on the untrimmed name.
            if (Model.Name.Length > 40) return false;
            // A device must be chosen, and it may not be one of the project's variable-tag
            // devices.
            if (Model.VariableAddress.DeviceId == Guid.Empty) return false;
            if (HmiServices.ProjectService.CurrentProject.Services.DeviceService.VariableTagDevices.Where(x => x.Id == Model.VariableAddress.DeviceId).Any())
            {
                return false;
            }
            // The main address must lie within the register's inclusive MinAddress to MaxAddress
            // range.
            if (Model.VariableAddress.MainAddress < Model.VariableAddress.Register.MinAddress ||
                Model.VariableAddress.MainAddress > Model.VariableAddress.Register.MaxAddress)
            {
                return false;
            }
            // The highest allowed sub-address depends on address type, byte referencing, register
            // width and sub-address length.
            var maxSubAddress = AddressHelper.GetMaxSubAddress(Model.VariableAddress.AddressType,
                Model.VariableAddress.UseByteReference, Model.VariableAddress.Register.AddressWidth,
                Model.VariableAddress.Register.SubAddrLen);
            if (Model.VariableAddress.SubAddress > maxSubAddress) return false;
            if (string.IsNullOrWhiteSpace(Model.GroupName)) return false;
            switch (Model.AddressType)
            {
                case AddressType.Bit:
                    break;
                case AddressType.Word:
                    // Relies on the DataType enum order: only values ordered before Bool, other
                    // than String, get the dead-zone precision check. Example: DeadZone 1.25
                    // formats as "1.25", with the dot at index 1, giving 4 - 1 - 1 = 2 decimals.
                    // That fails when DecimalPlace is 1.
                    if (Model.DataType < DataType.Bool && Model.DataType != DataType.String)
                    {
                        // Invariant culture gives a '.' separator regardless of the user's locale,
                        // which the IndexOf below depends on.
                        var sValue = Model.DeadZone.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        var index = sValue.IndexOf('.');
                        if (index > 0 && sValue.Length - index - 1 > Model.DecimalPlace)
                        {
                            return false;
                        }
                    }
                    break;
            }
            return true;
        }
        /// <summary>
        /// Re-validates first, then rejects address labels that must be skipped. It saves the
        /// variable address into a DTO serialized as JSON and passes every model field to the
        /// insert or update. A false result leaves the dialog open with no message, and an
        /// exception is shown in a message box and also leaves it open.
        /// </summary>
        public void OKCommand()
        {
            try
            {
                NotifyOfPropertyChange(() => IsOkEnabled);
                if (IsOkEnabled)
                {
                    if (HmiServices.ProjectService.CurrentProject.Services.AddressLabelService
                        .IsAddressLabelNeedSkip(Model.VariableAddress))
                    {
                        string caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:Variable.labels.are.not.currently.supported}"), caption);
                        return;
                    }
                    bool result = false;
                    AddressInfoDto addressInfoDto = new AddressInfoDto();
                    Model.VariableAddress.Save(addressInfoDto);
                    string addressInfo = JsonConvert.SerializeObject(addressInfoDto);
                    if (tagId == 0)
                    {
                        result = FenviDor.DAL.IotMqttDAL.AddIotMqttMonitorPoint(Model.GroupName, Model.MonitorInternalTagType.ToString(), Model.Name, Model.AddressType.ToString(), addressInfo, Model.DataType.ToString(), Model.DecimalPlace.ToString(), Model.IntergerPlace.ToString(), Model.StringLength.ToString(), Model.Encode, Model.IsPossibleHighLow, Model.ReadWriteType, Model.Unit, Model.Conversion, Model.MinValue, Model.MaxValue, Model.GainValue, Model.OffsetValue, Model.MinProportion, Model.MaxProportion, Model.DeadZone.ToString());
                    }
                    else
                    {
                        result = FenviDor.DAL.IotMqttDAL.UpdIotMqttMonitorPoint(Model.TagId, Model.GroupName, Model.MonitorInternalTagType.ToString(), Model.Name, Model.AddressType.ToString(), addressInfo, Model.DataType.ToString(), Model.DecimalPlace.ToString(), Model.IntergerPlace.ToString(), Model.StringLength.ToString(), Model.Encode, Model.IsPossibleHighLow, Model.ReadWriteType, Model.Unit, Model.Conversion, Model.MinValue, Model.MaxValue, Model.GainValue, Model.OffsetValue, Model.MinProportion, Model.MaxProportion, Model.DeadZone.ToString());
                    }
                    if (result)
                    {
                        // Flags the project for a recompiling build, then records success and
                        // closes with a true dialog result.
                        FsProjectService.IsRecompileBuild = true;
                        IsOk = true;
                        this.TryClose(true);
                    }
                }
            }
            catch (Exception ex)
            {
                string caption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(ex.Message, caption);
            }
        }
        /// <summary>
        /// Closes with a false result and leaves IsOk false; edits already made to the model are
        /// not undone here.
        /// </summary>
        public void CancelCommand()
        {
            this.TryClose(false);
        }
    }
}
