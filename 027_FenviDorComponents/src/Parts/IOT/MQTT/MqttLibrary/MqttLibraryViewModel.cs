/*
 * Backs a WPF dialog that browses, filters, edits, copies, deletes, imports and exports the MQTT
 * monitor-point tag library kept by IotMqttDAL, and also lists internal variables the user can
 * pick from. Every edit goes straight to the database. The view model then rebuilds
 * Model.MonitorPointInfoData from the database with GetMonitorPointInfoData and rebuilds the
 * register filter with RefreshRegisters, which reads the rows just loaded. The Device, Register,
 * TagName and GroupName properties act as the query filters, and changing any of them reloads the
 * list. Row checks and selections are turned into a SelectedMqttTagInfo that records whether a
 * monitor point or an internal variable was picked. The Delete, Update and DeleteAll flags are
 * raised again after every action that can change the list or its check marks.
 */
using Caliburn.Micro;
using Csla;
using Csla.Xaml;
using ContinuousLinq;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.Components.Parts.IOT.MQTT.ToolView;
using FenviDor.DAL;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.HMI.Formula;
using FenviDor.IotMqtt.MqttLibraryDto;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.View;
using ICSharpCode.Core;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// Model holds the two lists on screen. The rest of the class is filter state, selection state
    /// and commands that reload those lists after each database change.
    /// </summary>
    public class MqttLibraryViewModel : ScreenBase<MqttLibraryInfo>
    {
        /// <summary>
        /// Holds the view built in CreateView so its filter text boxes can be wired to this view
        /// model.
        /// </summary>
        MqttLibraryView mqttLibraryView;
        /// <summary>
        /// Connection id passed to the constructor.
        /// </summary>
        int ConnId;
        /// <summary>
        /// Builds the view and wires the tag-name and group-name text boxes. Each box reloads the
        /// list on every keystroke, so filtering is live rather than applied on a button press.
        /// </summary>
        protected override object CreateView()
        {
            mqttLibraryView = new MqttLibraryView();
            // Removing the handler before adding it keeps exactly one subscription per handler if
            // the same text box were wired twice.
            mqttLibraryView.TagName.TextChanged -= TagName_TextChanged;
            mqttLibraryView.TagName.TextChanged += TagName_TextChanged;
            mqttLibraryView.GroupName.TextChanged -= GroupName_TextChanged;
            mqttLibraryView.GroupName.TextChanged += GroupName_TextChanged;

            return mqttLibraryView;
        }

        /// <summary>
        /// Chooses which OK button the constructor shows: the multi-select one when true, the
        /// single-select one when false.
        /// </summary>
        public bool IsMultSel { get; set; }
        /// <summary>
        /// Loads data before wiring events, so the first fill of both lists raises no Model change
        /// handlers. When called, Device is still Guid.Empty and the text filters are null, so the
        /// first GetMonitorPointInfoData call uses empty filters.
        /// </summary>
        public MqttLibraryViewModel(int connId, string okVisibility, bool isMultSel, int intVariaDisplay = -1)
        {
            // The model is a CSLA child object created locally rather than fetched, and the two
            // lists are filled by hand just below.
            Model = MqttLibraryInfo.CreateAsChild();
            ConnId = connId;
            GetMonitorPointInfoData();
            GetInternalVariableData();

            // RefreshDevice must run before RefreshRegisters, because RefreshRegisters walks
            // Devices and skips its first "All" entry.
            RefreshDevice();
            // Setting Register inside RefreshRegisters triggers one more GetMonitorPointInfoData,
            // so the list is read from the database again here.
            RefreshRegisters();

            // ChildChanged fires when a row inside a list changes, for example a check box.
            // PropertyChanged fires when a list is replaced. Both cases must refresh the
            // button-enabled flags.
            Model.ChildChanged -= Model_ChildChanged;
            Model.ChildChanged += Model_ChildChanged;
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;

            DisplayName = StringParser.Parse("${res:iotmqtt.library.MQTT.tag.library}");



            OkVisibility = okVisibility;
            IsMultSel = isMultSel;

            SelectedMqttTagInfo = new SelectedMqttTagInfo();
            NotifyOfPropertyChange(() => DeleteAllEnabled);

            // The internal-variable panel starts collapsed. Only the values 0 and 1 make it
            // visible. Any other value, including the default -1, keeps the panel hidden and
            // leaves the full internal variable list in place.
            InternalVariableVisibility = Visibility.Collapsed.ToString();
            //设备和内部变量都是先显示
            if (intVariaDisplay == 0)//先显示内部变量
            {
                InternalVariableVisibility = Visibility.Visible.ToString();
                // Replaces the loaded list with a filtered copy. Only WriteMonitorin rows stay for
                // mode 0, and only Publishmonitorin rows for mode 1.
                Model.InternalVariableData = Model.InternalVariableData.Where(x => x.Function == FunctionType.WriteMonitorin).ToObservableCollection();
            }
            else if (intVariaDisplay == 1)//先显示Mqtt_Pub消息
            {
                InternalVariableVisibility = Visibility.Visible.ToString();
                Model.InternalVariableData = Model.InternalVariableData.Where(x => x.Function == FunctionType.Publishmonitorin).ToObservableCollection();
            }

            // Exactly one of the two OK buttons ends up visible, chosen by isMultSel.
            MultipleOkVisibility = Visibility.Collapsed.ToString();
            SingleOkVisibility = Visibility.Collapsed.ToString();
            if (isMultSel)
            {
                MultipleOkVisibility = Visibility.Visible.ToString();
            }
            else
            {
                SingleOkVisibility = Visibility.Visible.ToString();
            }
        }
        /// <summary>
        /// Bound as a string, so it holds Visibility enum names such as "Visible" or "Collapsed"
        /// rather than Visibility values.
        /// </summary>
        public string InternalVariableVisibility
        {
            get { return _internalVariableVisibility; }
            private set
            {
                if (value == _internalVariableVisibility)
                    return;
                _internalVariableVisibility = value;
                NotifyOfPropertyChange(() => InternalVariableVisibility);
            }
        }

        #region
        /// <summary>
        /// Raised when a Model property changes, which includes the lists being swapped by
        /// GetMonitorPointInfoData.
        /// </summary>
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);

        }

        /// <summary>
        /// Raised when a child row changes, such as IsChecked being toggled in the grid, so the
        /// delete and update buttons follow the check marks.
        /// </summary>
        private void Model_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
        }
        /// <summary>
        /// True when at least one loaded monitor point is checked. For example, two checked rows
        /// enable it and zero checked rows disable it.
        /// </summary>
        public bool DeleteEnabled
        {
            get
            {
                if (Model.MonitorPointInfoData.Count(x => x.IsChecked) <= 0)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// True whenever the loaded list, after filtering, has any row, whether or not any row is
        /// checked.
        /// </summary>
        public bool DeleteAllEnabled
        {
            get
            {
                if (Model.MonitorPointInfoData.Count() <= 0)
                    return false;
                return true;
            }
        }
       
        /// <summary>
        /// True only when exactly one row is checked. For example, one checked row enables it, and
        /// zero or two checked rows disable it.
        /// </summary>
        public bool UpdateEnabled
        {
            get
            {
                if (Model.MonitorPointInfoData.Count(x => x.IsChecked) != 1)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Same test as DeleteAllEnabled: true whenever the filtered list is non-empty.
        /// </summary>
        public bool DelAllEnabled
        {
            get
            {
                if (Model.MonitorPointInfoData.Count() <= 0)
                    return false;
                return true;
            }
        }
        #endregion

        /// <summary>
        /// Copies the text into GroupName, whose setter already reloads when the value changes. The
        /// explicit call after it runs a second reload.
        /// </summary>
        private void GroupName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            GroupName = text.Text;
            GetMonitorPointInfoData();
        }

        /// <summary>
        /// Copies the text into TagName, whose setter already reloads when the value changes. The
        /// explicit call after it runs a second reload.
        /// </summary>
        private void TagName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var text = sender as TextBox;
            TagName = text.Text;
            GetMonitorPointInfoData();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        private void GetInternalVariableData()
        {
            // Starts from a new collection each time, so calling this again replaces the rows
            // rather than appending to them.
            Model.InternalVariableData = new ObservableCollection<InternalVariableInfo>();
            var dt = IotMqttDAL.GetMqttLibraryInternalVariable();
            foreach (DataRow item in dt.Rows)
            {
                // Reads Id through its string form, so a non-numeric or empty value throws a
                // FormatException here.
                var id = Convert.ToInt32(item["Id"].ToString());
                var function = item["Function"].ToString();
                FunctionType functionType;
                // The TryParse result is ignored, so an unknown function name leaves the variable
                // at default(FunctionType).
                Enum.TryParse(function, out functionType);

                var name = item["Name"].ToString();
                var dataType = item["DataType"].ToString();
                // The description is run through StringParser so resource tokens stored in the
                // database appear as localized text.
                var describe = StringParser.Parse(item["Describe"].ToString());

                var ms = InternalVariableInfo.CreateAsChild();
                ms.Id = id;
                ms.Function = functionType;
                ms.Name = name;
                ms.DataType = dataType;
                ms.Describe = describe;
                Model.InternalVariableData.Add(ms);
            }
        }

        private void GetMonitorPointInfoData()
        {
            // Replaces the whole collection rather than clearing it, which raises the Model
            // property change that refreshes the button flags.
            Model.MonitorPointInfoData = new ObservableCollection<MonitorPointInfo>();
            // The four filter properties are passed straight to the DAL query. Whatever matching
            // rules apply to empty or null filters are decided there.
            var dt = IotMqttDAL.GetMqttLibraryMonitorPoint(Device, Register, TagName, GroupName);
            foreach (DataRow item in dt.Rows)
            {
                var id = Convert.ToInt32(item["Id"].ToString());
                var groupName = item["GroupName"].ToString();
                var deviceID = item["DeviceID"].ToString();
                var tagName = item["TagName"].ToString();
                var anotherName = item["AnotherName"].ToString();
                var stationNumber = item["StationNumber"].ToString();
                var addressType = item["AddressType"].ToString();
                var regInfoName = item["RegInfoName"].ToString();
                var addressMain = item["AddressMain"].ToString();
                var addressInfo = item["AddressInfo"].ToString();
                var describe = item["Describe"].ToString();

                var ms = MonitorPointInfo.CreateAsChild();
                ms.Id = id;
                ms.GroupName = groupName;
                // Guid.Parse throws if a row's DeviceID is not a valid GUID string, which stops
                // the whole reload.
                ms.DeviceID = Guid.Parse(deviceID);
                ms.TagName = tagName;
                ms.AnotherName = anotherName;
                ms.StationNumber = stationNumber;
                AddressType addType = AddressType.Bit;
                // Falls back to Bit only when parsing fails. TryParse sets the out value to
                // default(AddressType) on failure.
                Enum.TryParse(addressType, out addType);
                ms.AddressType = addType;
                ms.RegInfoName = regInfoName;
                ms.AddressMain = addressMain;
                ms.Describe = describe;
                // The AddressInfo column holds the address as JSON. It is turned back into a DTO
                // and then into a CSLA AddressInfo child for the row.
                AddressInfoDto model = JsonConvert.DeserializeObject<AddressInfoDto>(addressInfo);
                
                ms.AddressInfo = AddressInfo.FetchAsChild(model);
                Model.MonitorPointInfoData.Add(ms);
            }
        }

        /// <summary>
        /// Device choices for the filter. The first entry is always the "All" item with Guid.Empty.
        /// </summary>
        ReadOnlyContinuousCollection<DeviceItem> _devices;
        public ReadOnlyContinuousCollection<DeviceItem> Devices
        {
            get { return _devices; }
            private set
            {
                if (ReferenceEquals(value, _devices))
                    return;
                _devices = value;
                NotifyOfPropertyChange(() => Devices);
            }
        }
        Guid _device;
        /// <summary>
        /// Device filter. Guid.Empty means all devices. A change rebuilds the register choices for
        /// the new device and reloads the list.
        /// </summary>
        public Guid Device
        {
            get { return _device; }
            set
            {
                // Returns early when the value is unchanged, so assigning Guid.Empty while it is
                // already Guid.Empty triggers no refresh.
                if (Equals(value, _device))
                    return;
                _device = value;
                NotifyOfPropertyChange(() => Device);

                // Registers go first because RefreshRegisters resets Register, and that setter
                // reloads the list too. This path therefore reads the database more than once.
                RefreshRegisters();
                GetMonitorPointInfoData();
            }
        }

        private string _internalVariableVisibility;

        /// <summary>
        /// Register filter choices, keyed by a generated id with the display name as the value. The
        /// "all" key is always added first.
        /// </summary>
        ObservableDictionary<string, string> _registers;
        public ObservableDictionary<string, string> Registers
        {
            get { return _registers; }
            private set
            {
                if (ReferenceEquals(value, _registers))
                    return;
                _registers = value;
                NotifyOfPropertyChange(() => Registers);
            }
        }
        string _tagName;

        /// <summary>
        /// Tag-name filter. A changed value reloads the list immediately.
        /// </summary>
        public string TagName
        {
            get { return _tagName; }
            set
            {
                if (value == _tagName)
                    return;
                _tagName = value;
                NotifyOfPropertyChange(() => TagName);

                GetMonitorPointInfoData();
            }
        }
        private string _OkVisibility;
        public string OkVisibility
        {
            get
            {
                return _OkVisibility;
            }
            set
            {
                if (value == _OkVisibility)
                    return;
                _OkVisibility = value;
                NotifyOfPropertyChange(() => OkVisibility);
            }
        }
        private string _multipleOkVisibility;
        public string MultipleOkVisibility
        {
            get
            {
                return _multipleOkVisibility;
            }
            set
            {
                if (value == _multipleOkVisibility)
                    return;
                _multipleOkVisibility = value;
                NotifyOfPropertyChange(() => MultipleOkVisibility);
            }
        }
        private string _singleOkVisibility;
        public string SingleOkVisibility
        {
            get
            {
                return _singleOkVisibility;
            }
            set
            {
                if (value == _singleOkVisibility)
                    return;
                _singleOkVisibility = value;
                NotifyOfPropertyChange(() => SingleOkVisibility);
            }
        }
        private SelectedMqttTagInfo _selectedMqttTagInfo;

        /// <summary>
        /// Describes the item picked last, either a monitor point (Monitor) or an internal variable
        /// (Internal), by type and name. A fresh, empty instance means nothing is picked.
        /// </summary>
        public SelectedMqttTagInfo SelectedMqttTagInfo
        {
            get
            {
                return _selectedMqttTagInfo;
            }
            set
            {
                _selectedMqttTagInfo = value;
                NotifyOfPropertyChange(() => SelectedMqttTagInfo);
            }
        }

        private MonitorPointInfo _selectedMonitorPointInfoData;


        /// <summary>
        /// Setting a row also rebuilds SelectedMqttTagInfo from it. Setting null leaves an empty
        /// SelectedMqttTagInfo.
        /// </summary>
        public MonitorPointInfo SelectedMonitorPointInfoData
        {
            get { return _selectedMonitorPointInfoData; }
            set
            {
                _selectedMonitorPointInfoData = value;
                NotifyOfPropertyChange(() => SelectedMonitorPointInfoData);

                // Replaced rather than edited, so bindings to SelectedMqttTagInfo receive a
                // property change for the new instance.
                SelectedMqttTagInfo = new SelectedMqttTagInfo();

                if (_selectedMonitorPointInfoData != null)
                {
                    SelectedMqttTagInfo.MonitorInternalTagType = MonitorInternalType.Monitor;
                    SelectedMqttTagInfo.Name = _selectedMonitorPointInfoData.TagName;
                }
                // Only DeleteAllEnabled is raised here, because the other flags depend on check
                // marks rather than on the focused row.
                NotifyOfPropertyChange(() => DeleteAllEnabled);
            }
        }
        private InternalVariableInfo _selectedInternalVariable;

        /// <summary>
        /// Mirrors SelectedMonitorPointInfoData for the internal-variable list and marks the pick
        /// as Internal.
        /// </summary>
        public InternalVariableInfo SelectedInternalVariable
        {
            get { return _selectedInternalVariable; }
            set
            {
                _selectedInternalVariable = value;
                NotifyOfPropertyChange(() => SelectedInternalVariable);

                SelectedMqttTagInfo = new SelectedMqttTagInfo();
                if (_selectedInternalVariable != null)
                {
                    SelectedMqttTagInfo.MonitorInternalTagType = MonitorInternalType.Internal;
                    SelectedMqttTagInfo.Name = _selectedInternalVariable.Name;
                }
            }
        }
        private string _groupName;

        /// <summary>
        /// Group-name filter. A changed value reloads the list immediately.
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                if (value == _groupName)
                    return;
                _groupName = value;
                NotifyOfPropertyChange(() => GroupName);

                GetMonitorPointInfoData();
            }
        }
        #region
        /// <summary>
        /// Builds the device filter list: an "All" entry with Guid.Empty first, then one entry per
        /// device from GetDeviceItemsForAddress, labelled with its alias. It reads p.Id.Value, so
        /// each device item must carry an Id.
        /// </summary>
        void RefreshDevice()
        {
            var service = HmiServices.ProjectService.CurrentProject.Services;
            // The one-item collection holding "All" is what the real devices are concatenated
            // onto. RefreshRegisters depends on it staying at index 0.
            var allDevices = new ObservableCollection<DeviceItem>
            {
                new DeviceItem(Guid.Empty, Fs.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}"))
            }.Select(p => p);
            var deviceItems = service.DeviceService.GetDeviceItemsForAddress();

            // Each device is wrapped in a new DeviceItem whose label is the alias returned for its
            // id.
            Devices = allDevices.Concat(deviceItems.Select(p => new DeviceItem(p.Id.Value, service.DeviceService.GetDeviceAliasByDeviceId(p.Id.Value))));
            // Resets the filter to all devices. When Device is already Guid.Empty the setter
            // returns early, so the constructor calls RefreshRegisters itself afterwards.
            Device = Guid.Empty;
        }

        #endregion
        #region
        /// <summary>
        /// Register filter value. The setter has no equality check, so each assignment, even of the
        /// same value, reloads the list.
        /// </summary>
        string _register;
        /// <summary>
        /// 寄存器类型
        /// </summary>
        public string Register
        {
            get { return _register; }
            set
            {
                _register = value;
                NotifyOfPropertyChange(() => Register);

                GetMonitorPointInfoData();
            }
        }

        /// <summary>
        /// Rebuilds the register filter choices from the monitor points loaded right now, so it
        /// must run after GetMonitorPointInfoData. Under the "All" device it gathers registers from
        /// every real device, skipping the "All" entry; otherwise it gathers from the chosen device
        /// only.
        /// </summary>
        void RefreshRegisters()
        {
            // Creates a new dictionary instance, so the Registers setter's reference check always
            // passes and the change is raised.
            Registers = new ObservableDictionary<string, string>();

            Registers["all"] = Fs.StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.All}");

            // Guid.Empty is the "All" device, so registers from every listed device are merged
            // into one dictionary.
            if (Device == Guid.Empty)
            {
                foreach (var item in Devices.Skip(1))
                {
                    GetRegisters(item.Id.Value, Registers);
                }
            }
            else
            {
                GetRegisters(Device, Registers);
            }
            // Register receives the display text (Value) of the first dictionary entry, not its
            // key, and the setter then reloads the list.
            Register = Registers.FirstOrDefault().Value;
        }
        /// <summary>
        /// Adds one dictionary entry per distinct register used by the loaded rows of device id,
        /// mapping a generated key to the register name. A device id not found in the project adds
        /// nothing.
        /// </summary>
        void GetRegisters(Guid id, ObservableDictionary<string, string> dic)
        {
            var service = HmiServices.ProjectService.CurrentProject.Services;
            var d = service.DeviceService.Devices.TryGetValue(id);
            if (d == null)
                return;
            // Recipe devices are matched through AddressInfo.DeviceId and keyed by formula
            // register. Other devices are matched through the row's DeviceID and keyed by PLC id
            // plus register identity.
            if (d.DeviceType == Hmi.Device.Configuration.DeviceType.Recipe)
            {
                Model.MonitorPointInfoData.Where(p => p.AddressInfo.DeviceId == id).ForEach(t =>
                {
                    // The key is "recipe" plus the hash of FormulaRegisterId. Rows on the same
                    // formula register produce the same key, so later rows overwrite earlier ones
                    // and each register appears once.
                    dic["recipe" + t.AddressInfo.FormulaRegisterId.GetHashCode()] = t.AddressInfo.RegName;
                });
            }
            else
            {
                // The PLC id is part of the key, so the same register on two different PLCs stays
                // as two entries.
                var plcId = service.DeviceService.GetPLCIdByDeviceId(id);
                Model.MonitorPointInfoData.Where(p => p.DeviceID == id).ForEach(t =>
                {

                    // For example, plcId 3 and a register-identity hash of 12345 give the key
                    // "normal3:12345". Rows sharing a register id and width overwrite one another,
                    // leaving one entry per register.
                    dic["normal" + plcId + ":" + new Hmi.Device.Configuration.RegisterIdentity(t.AddressInfo.RegInfo.Id, t.AddressInfo.RegInfo.AddressWidth).GetHashCode()] = t.AddressInfo.RegName;
                });
            }
        }
        #endregion


        #region
        /// <summary>
        /// 增加
        /// </summary>
        public void CreateMonitorPoint()
        {
            // Opens the monitor-point editor modally on a new empty child. Once it closes, for any
            // result, the list, button flags and register choices are all rebuilt from the
            // database.
            var model = MonitorPointInfo.CreateAsChild();
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var vs = new MonitorPointViewModel(model);
            // ShowDialog blocks until the editor closes, so the reload below always sees whatever
            // the editor saved.
            windowManager.ShowDialog(vs, null, WindowManagerSettings.DefaultShowDialogSettings);
            GetMonitorPointInfoData();
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
            RefreshRegisters();
        }

        /// <summary>
        /// Deletes every checked row after a confirmation. Deletion is all-or-nothing: if any
        /// checked row is in use, nothing is deleted.
        /// </summary>
        public void DelMonitorPoint()
        {
            // Anything other than OK, including closing the box, cancels before any database work.
            // The default button is Cancel.
            var result = MessageService.Show(
                StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmission.ClearItemsMessage}"),
                StringParser.Parse("${res:FenviDor.HMI.TextLib.SystemInfo}"), MessageBoxButton.OKCancel,
                MessageBoxImage.Asterisk, MessageBoxResult.Cancel, false);
            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // First pass: only checks usage, so a row in use is found before any row is removed.
            var isUse = false;
            foreach (var item in Model.MonitorPointInfoData)
            {
                if (item.IsChecked == true)
                {
                    // A non-empty result means something still references the monitor point, which
                    // blocks the deletion.
                    var dt = IotMqttDAL.GetMonitorPointUse(item.Id.ToString());
                    if (dt.Rows.Count > 0)
                    {
                        var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(String.Format(StringParser.Parse("${res:iotmqtt.library.Label.is.already.in.use.and.cannot.be.deleted}"), item.TagName), messageCaption);
                        isUse = true;
                        // Returns straight away, so the trailing reload does not run and the list
                        // stays exactly as it was.
                        return;
                    }
                }
            }

            if (!isUse)
            {
                // Second pass: reached only when no checked row was in use. Each checked row is
                // deleted by its Id.
                foreach (var item in Model.MonitorPointInfoData)
                {
                    if (item.IsChecked == true)
                    {
                        IotMqttDAL.DeleteMonitorPoint(item.Id);
                    }
                }
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.conn_Operation.successful}"), messageCaption);
            }
            // Rebuilds the list from the database so deleted rows disappear and check marks reset
            // to their freshly loaded state.
            GetMonitorPointInfoData();
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
            RefreshRegisters();
        }

        private ICommand monitorPointEditCommand;
        /// <summary>
        /// Built once on first access. It can run only while a monitor point is selected, which is
        /// what keeps UpdMonitorPoint from reading a null row when called through this command.
        /// </summary>
        public ICommand MonitorPointEditCommand
        {
            get
            {
                // Null-coalescing assignment caches the command, so the same instance is returned
                // on every later access.
                return monitorPointEditCommand ?? (monitorPointEditCommand =
                    new DelegateCommand(() => UpdMonitorPoint(), () => SelectedMonitorPointInfoData != null));
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public void UpdMonitorPoint()
        {
            var item = SelectedMonitorPointInfoData;
            // Copies the row's AddressType into its AddressInfo so the editor opens with both
            // values matching.
            item.AddressInfo.AddressType = item.AddressType;
            IWindowManager windowManager = IoC.Get<IWindowManager>();

            var vs = new MonitorPointViewModel(item);
            // The editor works on the loaded row itself. After it closes the list is rebuilt from
            // the database, which discards any edits the editor did not save.
            windowManager.ShowDialog(vs, null, WindowManagerSettings.DefaultShowDialogSettings);
            GetMonitorPointInfoData();
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
            RefreshRegisters();
        }

        /// <summary>
        /// Deletes every row in the current filtered list, not only checked ones, and stops at the
        /// first row found in use. Rows before that row are already deleted. For example, with rows
        /// A, B and C and B in use, A is deleted, the loop stops, and C is left alone.
        /// </summary>
        public void DelAllMonitorPoint()
        {
            var isUserIn = false;
            var isSuccess = false;
            // Usage is checked per row inside the same loop as deletion, unlike DelMonitorPoint,
            // which checks all rows before deleting any.
            foreach (var item in Model.MonitorPointInfoData)
            {
                var id = item.Id;
                var dt = IotMqttDAL.GetMonitorPointUse(id.ToString());
                if (dt.Rows.Count > 0)
                {
                    isUserIn = true;
                    // break leaves the loop, so rows after the first in-use row are neither
                    // checked nor deleted.
                    break;
                }
                // isSuccess records whether at least one delete reported success before the loop
                // ended.
                if (IotMqttDAL.DeleteMonitorPoint(id))
                    isSuccess = true;
            }

            // The three messages cover these cases: no row was in use; a row in use was hit after
            // some deletions; or a row in use was hit with nothing deleted.
            if (!isUserIn)
            {
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.conn_Operation.successful}"), messageCaption);
            }
            else if (isSuccess)
            {
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Operation.successful.label.in.use.skipped.deletion}"), messageCaption);
            }
            else
            {
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Delete.failed.label.in.use}"), messageCaption);
            }
            GetMonitorPointInfoData();
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
            RefreshRegisters();
        }

        /// <summary>
        /// Saves a copy of each checked row under a new, unused tag name. The loaded row object is
        /// edited in place to build the copy, and the list is rebuilt from the database afterwards.
        /// </summary>
        public void CopyMonitorPoint()
        {
            foreach (var item in Model.MonitorPointInfoData)
            {
                if (item.IsChecked == true)
                {
                    // mon is the same object as item, so the changes below alter the loaded row
                    // until the reload replaces it.
                    var mon = item;
                    mon.AddressInfo.AddressType = mon.AddressType;
                    // Id 0 together with AddMonitorPoint below stores the copy as a new record
                    // rather than overwriting the source record.
                    mon.Id = 0;
                    var model = new AddressInfoDto();
                    // Writes the row's current address into the DTO, which is serialized to JSON
                    // for the new record.
                    mon.AddressInfo.Save(model);
                    // The base name of the copy. For example, "T1" becomes "T1_copy", and a number
                    // is added below if that name is already taken.
                    mon.TagName = mon.TagName + "_copy";
                    List<long> sp = new List<long>();
                    long index = 0;
                    bool isddd = false;
                    // Loads the existing rows the DAL returns for the candidate name. Only names
                    // containing the candidate are counted below.
                    var dt = IotMqttDAL.GetMqttLibraryMonitorPointByTagNameExite(mon.TagName);
                    foreach (DataRow myRow in dt.Rows)
                    {
                        string name = myRow["TagName"].ToString();
                        // Each matching name adds 0, so an existing plain "T1_copy" still forces a
                        // numbered suffix of at least 1.
                        if (name.Contains(mon.TagName))
                        {
                            isddd = true;
                            sp.Add(0);
                            String _pattern = @"_copy(\d+)$";
                            Match match = Regex.Match(name, _pattern);
                            // Picks up the number after a trailing "_copy". For example,
                            // "T1_copy2" adds 2.
                            if (match.Success)
                            {
                                string sq = match.Groups[1].Value;
                                long sb;
                                if (long.TryParse(sq, out sb))
                                {
                                    sp.Add(sb);
                                }
                            }
                        }
                    }
                    if (isddd)
                    {
                        // One more than the highest number found. For example, with "T1_copy" and
                        // "T1_copy2" present, sp is {0, 0, 2} and the copy becomes "T1_copy3".
                        // With no match the name stays "T1_copy".
                        index = sp.Max() + 1;//得到最大索引
                        mon.TagName = mon.TagName + string.Format("{0}", index);
                    }

                    // The DTO filled by Save is stored as the AddressInfo JSON column, the same
                    // form GetMonitorPointInfoData reads back.
                    var addressInfo = JsonConvert.SerializeObject(model);
                    IotMqttDAL.AddMonitorPoint(mon.DeviceID, mon.AnotherName, mon.StationNumber, mon.AddressType, mon.RegInfoName, mon.AddressMain, mon.GroupName, mon.TagName, mon.Describe, addressInfo);
                }
            }
            GetMonitorPointInfoData();
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
            RefreshRegisters();
        }

        /// <summary>
        /// Handles a monitor-point row being checked or unchecked. The row becomes the focused row,
        /// and SelectedMqttTagInfo names it only while isSelected is true.
        /// </summary>
        public void MonitorPointsChecked(object data, bool isSelected)
        {
            // Cleared first, so input that is not a MonitorPointInfo leaves nothing picked.
            SelectedMqttTagInfo = new SelectedMqttTagInfo();

            var focusItem = data as MonitorPointInfo;
            if (focusItem != null)
            {
                // This setter already builds a Monitor SelectedMqttTagInfo for the row. The next
                // line replaces it, so only the isSelected check below decides what is picked.
                SelectedMonitorPointInfoData = focusItem;
                // Unchecking a row therefore leaves an empty SelectedMqttTagInfo even though the
                // row stays focused.
                SelectedMqttTagInfo = new SelectedMqttTagInfo();
                if (isSelected)
                {
                    SelectedMqttTagInfo.MonitorInternalTagType = MonitorInternalType.Monitor;
                    SelectedMqttTagInfo.Name = focusItem.TagName;
                }
            }

            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
        }

        /// <summary>
        /// Handles an internal-variable row being checked or unchecked. It makes the row the
        /// focused variable and names it in SelectedMqttTagInfo only while isSelected is true.
        /// </summary>
        public void InternalVariableChecked(object data, bool isSelected)
        {
            SelectedMqttTagInfo = new SelectedMqttTagInfo();
            var focusItem = data as InternalVariableInfo;
            if (focusItem != null)
            {
                // Like MonitorPointsChecked, the setter's own SelectedMqttTagInfo is replaced on
                // the next line.
                SelectedInternalVariable = focusItem;
                SelectedMqttTagInfo = new SelectedMqttTagInfo();
                if (isSelected)
                {
                    SelectedMqttTagInfo.MonitorInternalTagType = MonitorInternalType.Internal;
                    SelectedMqttTagInfo.Name = focusItem.Name;
                }
            }

            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
        }
        #endregion


        /// <summary>
        /// Closes the screen through Caliburn.Micro with a false dialog result.
        /// </summary>
        public void Cance()
        {
            TryClose(false);
        }


        int binationTypeId;
        public int BinationTypeId
        {
            get { return binationTypeId; }
            set
            {
                binationTypeId = value;
                NotifyOfPropertyChange(() => BinationTypeId);
            }
        }

        bool isChecked;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                NotifyOfPropertyChange(() => IsChecked);
            }
        }

        public void SingleOk()
        {
        }
        public void MultipleOk()
        {
        }

        /// <summary>
        /// Checks or unchecks every row in the filtered monitor-point list. When checking, the last
        /// row becomes the focused one and is what SelectedMqttTagInfo names.
        /// </summary>
        public void BinationTypeSelectAll(bool selected)
        {
            SelectedMqttTagInfo = new SelectedMqttTagInfo();

            // Setting IsChecked on each child raises ChildChanged, which also refreshes the
            // enabled flags.
            Model.MonitorPointInfoData.ForEach(x => x.IsChecked = selected);

            if (selected)
            {
                // LastOrDefault returns null on an empty list, which leaves SelectedMqttTagInfo
                // empty. Unchecking leaves the focused row unchanged, but SelectedMqttTagInfo has
                // already been cleared above.
                SelectedMonitorPointInfoData = Model.MonitorPointInfoData.LastOrDefault();
            }

            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
        }

        /// <summary>
        /// Checks or unchecks every internal variable. When checking, the last one becomes the
        /// picked Internal item.
        /// </summary>
        public void InternalVariableSelectAll(bool selected)
        {
            SelectedMqttTagInfo = new SelectedMqttTagInfo();

            Model.InternalVariableData.ForEach(x => x.IsChecked = selected);

            if (selected)
            {
                // With an empty list this sets null, so nothing is picked.
                SelectedInternalVariable = Model.InternalVariableData.LastOrDefault();
            }
        }

        /// <summary>
        /// 导出数据库中的配置
        /// </summary>
        public void ExportDataConfig()
        {
            #region 选择了文件夹
            // Shown as the failure notice when the user declines to overwrite an existing file.
            var failedCaption = Fs.StringParser.Parse("${res:FenviDor.OperationRecord.Log.Export.Failed}");
            string defaultExtension = "cfg";
            // Default file name
            string defaultFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_mqtt_config";

            // Show save file dialog box
            var saveDialog = ReciptFunctionFileExcel.SaveFileDialog(defaultFileName, "*." + defaultExtension,
                "Configuration Files (*.cfg)|*.cfg|JSON Files (*.json)|*.json|All Files (*.*)|*.*", false);
            // The save dialog opens in the project directory, and the default name is a local
            // timestamp followed by "_mqtt_config".
            saveDialog.InitialDirectory = ReciptFunctionFileExcel.GetProjectDirectory();


            // Process save file dialog box results
            bool? result = saveDialog.ShowDialog();
            if (result == true)
            {
                var portDataList = new List<MonitorPointExportHelpDto>();

                // Passes Guid.Empty and empty strings instead of the on-screen filters, so the
                // export does not follow the current filter state.
                DataTable dt = IotMqttDAL.GetMqttLibraryMonitorPoint(Guid.Empty, "", "", "");
                foreach (DataRow item in dt.Rows)
                {
                    var id = Convert.ToInt32(item["Id"].ToString());
                    var groupName = item["GroupName"].ToString();
                    var tagName = item["TagName"].ToString();
                    var anotherName = item["AnotherName"].ToString();
                    var stationNumber = item["StationNumber"].ToString();
                    var addressType = item["AddressType"].ToString();
                    var regInfoName = item["RegInfoName"].ToString();
                    var addressMain = item["AddressMain"].ToString();
                    var addressInfo = item["AddressInfo"].ToString();
                    var describe = item["Describe"].ToString();

                    MonitorPointExportHelpDto monitorPoint = new MonitorPointExportHelpDto();
                    monitorPoint.Id = id;
                    AddressType addType = AddressType.Bit;
                    Enum.TryParse(addressType, out addType);
                    // Only Word and Bit are mapped into the DTO. Any other parsed value leaves the
                    // DTO's AddressType at its default.
                    switch (addType)
                    {
                        case AddressType.Word:
                            monitorPoint.AddressType = AddressTypeDto.Word;
                            break;
                        case AddressType.Bit:
                            monitorPoint.AddressType = AddressTypeDto.Bit;
                            break;
                        default:
                            break;
                    }
                    monitorPoint.TagName = tagName;
                    monitorPoint.AddressInfo = new AddressInfoDto();
                    // The stored JSON is turned back into a DTO so it is nested as an object in
                    // the export file rather than as a string. This replaces the empty DTO created
                    // on the line above.
                    monitorPoint.AddressInfo = JsonConvert.DeserializeObject<AddressInfoDto>(addressInfo);
                    monitorPoint.Describe = describe;
                    monitorPoint.GroupName = groupName;
                    portDataList.Add(monitorPoint);
                }
                // Lists only *.cfg files in the target folder, so the overwrite question appears
                // only when the chosen path is an existing .cfg file.
                var directoryInfo = new FileInfo(saveDialog.FileName).Directory;
                FileInfo[] fileInfoList = directoryInfo?.GetFiles("*." + defaultExtension, SearchOption.TopDirectoryOnly);
                defaultFileName = saveDialog.FileName;

                // The file name comparison ignores case, matching how Windows treats file names.
                if (fileInfoList != null && fileInfoList.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    if (!Fs.MessageService.AskQuestion(Fs.StringParser.Parse("${res:FileFolder_FileExsit}"),
                            Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                    {
                        Fs.MessageService.ShowMessage(failedCaption);
                        return;
                    }
                    // The old file is removed before writing, and File.WriteAllText then creates
                    // the new one.
                    if (File.Exists(defaultFileName))
                    {
                        File.Delete(defaultFileName);
                    }
                }
                // The export is an indented JSON array of MonitorPointExportHelpDto.
                // ImportDataConfig reads the same shape back.
                string jsonData = JsonConvert.SerializeObject(portDataList, Formatting.Indented);
                File.WriteAllText(defaultFileName, jsonData);
                // The localized message is formatted with the number of rows exported and 0.
                var tip = string.Format(Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExportSuccefully}"), portDataList.Count, 0);
                var exportVM = new ImportExportMessageBoxViewModel(new List<string> { tip }, defaultFileName, false);
                IoC.Get<IWindowManager>().ShowDialog(exportVM, null, WindowManagerSettings.DefaultShowDialogSettings);
            }
            #endregion
        }
        /// <summary>
        /// 导入数据库中的配置
        /// </summary>
        public void ImportDataConfig()
        {
            #region 选择了文件夹
            // Accepts .cfg, .json or any file, but the content is always parsed as the JSON array
            // that ExportDataConfig writes.
            var dialog = FileDialogHelper.OpenFileDialog("*.cfg", "Configuration Files (*.cfg)|*.cfg|JSON Files (*.json)|*.json|All Files (*.*)|*.*");

            var result = dialog.ShowDialog();
            if (result != true && string.IsNullOrEmpty(dialog.FileName) && !File.Exists(dialog.FileName))
            {
                return;
            }
            //判断文件是否被占用
            try
            {
                // Opening with FileShare.None fails while another process has the file open, and
                // that case is reported as the file being occupied.
                new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read, FileShare.None).Close();
            }
            catch
            {
                MessageService.Show(Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_Maximum_number_The_file_is_occupied_please_check}"));
                return;
            }

            var portDataListJson = File.ReadAllText(dialog.FileName);

            var portDataList = new List<MonitorPointExportHelpDto>();
            // Malformed JSON is treated the same as a file with no data.
            try
            {
                portDataList = JsonConvert.DeserializeObject<List<MonitorPointExportHelpDto>>(portDataListJson);
            }
            catch (JsonException)
            {
                portDataList = null;
            }


            // A file holding the JSON literal null also deserializes to null and lands here.
            if (portDataList == null)
            {
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Nodata.imported.please.check.the.file}"), messageCaption);
                return;
            }
            // An empty array is rejected with the same message as unreadable content.
            if (portDataList.Count == 0)
            {
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Nodata.imported.please.check.the.file}"), messageCaption);
                return;
            }

            // Tag names must be unique within the file. For example, two entries named "T1" reject
            // the whole import before any database access.
            if (portDataList.GroupBy(x => x.TagName).Any(x => x.Count() > 1))
            {
                var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Nodata.The.label.name.in.the.file.cannot.be.duplicate}"), messageCaption);
                return;
            }

            // Validation pass: every entry is checked before anything is written, so one bad entry
            // stops the import with no records changed.
            foreach (var item in portDataList)
            {
                //先判断id
                if (item.Id != 0)
                {
                    // An Id that no longer exists in the database is reset to 0. The entry is then
                    // inserted as a new record by the write pass rather than updating a missing
                    // one.
                    var monitorPointRows = IotMqttDAL.GetMqttLibraryMonitorPointById(item.Id);
                    if (monitorPointRows.Rows.Count <= 0)
                    {
                        item.Id = 0;
                    }
                }
                //相同的名字不能导入
                var dt = IotMqttDAL.GetMqttLibraryMonitorPointByTagName(item.TagName, item.Id);
                // Any existing row the DAL finds for this tag name and Id stops the whole import.
                if (dt.Rows.Count >= 1)
                {
                    var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Label.name.cannot.be.duplicate}"), messageCaption);
                    return;
                }
                try
                {
                    // AddRessCheck returns a flag and a message. On false, its message is shown as
                    // is and the import stops.
                    var addressInfoTuple = AddRessCheck(item.AddressInfo);
                    if (!addressInfoTuple.Item1)
                    {
                        var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(addressInfoTuple.Item2, messageCaption);
                        return;
                    }
                    // The outer AddressType must equal the type stored inside AddressInfo.
                    if (item.AddressType != item.AddressInfo.AddressType)
                    {
                        var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.The.address.type.does.not.match.the.set.address}"), messageCaption);
                        return;
                    }
                    // Builds an AddressInfo only to see whether it throws. Any exception is
                    // reported as an invalid variable address.
                    AddressInfo.FetchAsChild(item.AddressInfo);
                }
                catch (Exception)
                {
                    var messageCaption = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    MessageBox.Show(StringParser.Parse("${res:iotmqtt.library.Incorrect.variable.address.please.reselect}"), messageCaption);
                    return;
                }
            }
            // Write pass: runs only after every entry passed validation. Device, station, register
            // and main-address columns are taken from the resolved address, not from the file.
            foreach (var item in portDataList)
            {
                // The DTO is resolved against the current project so the derived fields reflect
                // that project's devices.
                var info = AddressInfo.FetchAsChild(item.AddressInfo);
                var monitorPoint = MonitorPointInfo.CreateAsChild();
                monitorPoint.DeviceID = info.DeviceId;
                monitorPoint.AnotherName = info.DeviceInfo.Name;
                monitorPoint.StationNumber = info.StationNO.ToString();
                monitorPoint.AddressType = info.AddressType;
                monitorPoint.RegInfoName = info.RegInfo.Name;
                monitorPoint.AddressMain = info.MainAddress.ToString();

                // The AddressInfo column stores the DTO from the file re-serialized, the same form
                // GetMonitorPointInfoData reads back.
                var addressInfo = JsonConvert.SerializeObject(item.AddressInfo);
                //添加的id,需要判断是否存在
                if (item.Id == 0)
                {
                    // Id 0 means a new record, either because the file had 0 or because the
                    // validation pass reset an unknown Id.
                    IotMqttDAL.AddMonitorPoint(monitorPoint.DeviceID, monitorPoint.AnotherName, monitorPoint.StationNumber, monitorPoint.AddressType, monitorPoint.RegInfoName, monitorPoint.AddressMain, item.GroupName, item.TagName, item.Describe, addressInfo);
                }
                else
                {
                    // A non-zero Id was confirmed to exist during validation, so that record is
                    // overwritten with the imported values.
                    IotMqttDAL.UpdMonitorPoint(item.Id, monitorPoint.DeviceID, monitorPoint.AnotherName, monitorPoint.StationNumber, monitorPoint.AddressType, monitorPoint.RegInfoName, monitorPoint.AddressMain, item.GroupName, item.TagName, item.Describe, addressInfo);
                }
            }
            // Reloads the list and register choices so the imported rows show under the current
            // filters.
            GetMonitorPointInfoData();
            NotifyOfPropertyChange(() => DeleteEnabled);
            NotifyOfPropertyChange(() => UpdateEnabled);
            NotifyOfPropertyChange(() => DelAllEnabled);
            NotifyOfPropertyChange(() => DeleteAllEnabled);
            RefreshRegisters();
            #endregion
        }


        /// <summary>
        /// Validates an imported address against the current project and returns (true, "") when
        /// valid or (false, message) at the first failure. Any exception thrown by the project
        /// services is returned as (false, exception message) rather than passed on.
        /// </summary>
        private Tuple<bool, string> AddRessCheck(AddressInfoDto addressInfo)
        {
            Tuple<bool, string> result = Tuple.Create(true, "");
            try
            {
                // An empty device id fails before any project lookup.
                if (addressInfo.DeviceId == Guid.Empty)
                {
                    result = Tuple.Create(false, StringParser.Parse("${res:iotmqtt.library.Address.device.abnormality}"));
                    return result;
                }
                // Only Word and Bit addresses are accepted.
                if (addressInfo.AddressType != AddressTypeDto.Word && addressInfo.AddressType != AddressTypeDto.Bit)
                {
                    result = Tuple.Create(false, StringParser.Parse("${res:iotmqtt.library.Address.type.error}"));
                    return result;
                }

                var service = HmiServices.ProjectService.CurrentProject.Services;

                // Label addresses must name an existing address label that has an address. Device
                // addresses are validated against the device, its tag libraries and its register
                // or formula.
                if (addressInfo.IsLabelAddress)
                {
                    var labels = service.AddressLabelService.Labels;


                    // A label address needs a non-empty label id before the label collection is
                    // searched.
                    if (addressInfo.AddressLabelId == Guid.Empty)
                    {
                        result = Tuple.Create(false, StringParser.Parse("${res:iotmqtt.Address.label.Id.is.required}"));
                        return result;

                    }

                    // A label id that is absent from the project's labels fails here.
                    if (!labels.Contains(addressInfo.AddressLabelId))
                    {

                        result = Tuple.Create(false, StringParser.Parse("${res:iotmqtt.Address.library.label.does.not.exist}"));
                        return result;

                    }

                    // A label that exists but has no address is rejected.
                    var label = labels.TryGetValue(addressInfo.AddressLabelId);
                    if (label != null && label.Address == null)
                    {
                        result = Tuple.Create(false, StringParser.Parse("${res:iotmqtt.The.address.library.address.does.not.exist}"));
                        return result;
                    }
                }
                else
                {
                    // The message includes the device id that was not found.
                    if (!service.DeviceService.Devices.Contains(addressInfo.DeviceId))
                    {
                        var msg = String.Format(StringParser.Parse("${res:iotmqtt.Device.Id.addressInfoDeviceId.does.not.exist}"), addressInfo.DeviceId);
                        result = Tuple.Create(false, msg);
                        return result;
                    }

                    var device = service.DeviceService.Devices.GetValue(addressInfo.DeviceId);
                    // Tag-library checks run only when the device maps to a PLC id. Without one,
                    // these checks are skipped and only the recipe or register checks below apply.
                    var plcId = service.DeviceService.GetPLCIdByDeviceId(addressInfo.DeviceId);
                    if (plcId != null)
                    {
                        // Tag devices check the tag name in the device tag library. Variable-tag
                        // devices check it in the variable tag library. Other devices skip tag
                        // checks.
                        if (service.DeviceTagLibraryService.IsTagDevice(plcId.Value))
                        {
                            if (!service.DeviceTagLibraryService.IsTagNameExists(addressInfo.TagName, plcId.Value))
                            {
                                var message = string.Format(StringParser.Parse("${res:iotmqtt.Variable.label.addressInfo.TagName.doesnotexist}"), addressInfo.TagName);
                                result = Tuple.Create(false, message);
                                return result;
                            }

                            // The width recorded in the tag library must agree with the requested
                            // type.
                            var addressType = service.DeviceTagLibraryService.GetAddressTypeByTagName(addressInfo.TagName, plcId.Value);
                            // A Word address needs a Word-wide tag, and a Bit address is refused
                            // for a Word-wide tag. For example, requesting Word for a tag of any
                            // other width returns WordTagInvalid.
                            if (addressInfo.AddressType == AddressTypeDto.Word && addressType != AddressWidthType.Word)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:WordTagInvalid}"));
                                return result;
                            }
                            // A Bit address pointing at a Word-wide tag returns BitTagInvalid.
                            if (addressInfo.AddressType == AddressTypeDto.Bit && addressType == AddressWidthType.Word)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:BitTagInvalid}"));
                                return result;
                            }
                        }
                        else if (service.VariableTagLibraryService.IsVariableTagDevice(plcId.Value))
                        {
                            // The variable tag must exist for this device.
                            if (!service.VariableTagLibraryService.IsVariableTagNameExists(addressInfo.TagName, device.Id))
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:TagNameNotExsit}"));
                                return result;
                            }

                            var tag = service.VariableTagLibraryService.GetVariableTagByName(addressInfo.TagName, addressInfo.DeviceId);
                            // For array tags the main address is an index that must fall within
                            // Start..End inclusive. For example, with Start 0 and End 9, index 10
                            // fails and index 9 passes.
                            if (tag != null && tag.IsArray)
                            {
                                // The failure message is formatted with the tag's Start and End
                                // bounds.
                                if (addressInfo.MainAddress < tag.Start || addressInfo.MainAddress > tag.End)
                                {
                                    result = Tuple.Create(false, Fs.StringParser.Format("${res:StructTag_InvalidTagIndex}", tag.Start, tag.End));
                                    return result;
                                }
                            }

                            var addressType = service.VariableTagLibraryService.GetAddressTypeByTagName(addressInfo.TagName, device.Id);
                            if (addressInfo.AddressType == AddressTypeDto.Word && addressType != AddressWidthType.Word)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:WordTagInvalid}"));
                                return result;
                            }
                            if (addressInfo.AddressType == AddressTypeDto.Bit && addressType == AddressWidthType.Word)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:BitTagInvalid}"));
                                return result;
                            }
                        }
                    }

                    // Recipe devices need an existing formula. Other devices need a non-zero
                    // register id.
                    if (device.DeviceType == DeviceType.Recipe)
                    {
                        if (addressInfo.FomulaId == Guid.Empty || !service.FormulaService.Exists(addressInfo.FomulaId))
                        {
                            result = Tuple.Create(false, Fs.StringParser.Parse("${res:Address.FormulaAddressIsNotExsitsMessage}"));
                            return result;
                        }
                    }
                    else
                    {
                        // A register id of 0 counts as no register.
                        if (addressInfo.RegisterId == 0)
                        {
                            result = Tuple.Create(false, Fs.StringParser.Parse("${res:Address_RegisterInvalid}"));
                            return result;
                        }
                        // A Word address that uses a byte reference must point at a Bit address.
                        if (addressInfo.AddressType == AddressTypeDto.Word && addressInfo.UseByteReference)
                        {
                            if (addressInfo.AddressReference.AddressType != AddressTypeDto.Bit)
                            {
                                result = Tuple.Create(false, Fs.StringParser.Parse("${res:UseWordRegisterAsBitInvalid}"));
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Turns any exception from the project services into a failed check, so the import
                // shows its message and stops instead of crashing.
                result = Tuple.Create(false, ex.Message);
                return result;
            }
            return result;
        }




        /// <summary>
        /// Opens the replicator tool modally. The monitor-point list is not reloaded after it
        /// closes.
        /// </summary>
        public void ReplicatorTool()
        {
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var vs = new ReplicatorToolViewModel();
            windowManager.ShowDialog(vs, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
    }
}
