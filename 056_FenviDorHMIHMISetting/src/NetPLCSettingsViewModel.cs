/*
 * Lists the Ethernet-connected PLCs of an HMI project and adds, edits, removes and locates them.
 * Model is the project's own InternetPLCInfos collection, so every change made here changes the
 * project data. Each confirmed add or remove also adjusts hmi.Drivers. IsOverDriverLimit is
 * refreshed after such changes and whenever hmi reports a Drivers change while a view is open.
 * Editing goes through NetPLCDetailsViewModel in a modal dialog, and existing items are wrapped in
 * BeginEdit/ApplyEdit/CancelEdit. Removal is refused while address labels or MQTT monitor points,
 * read once at construction, still refer to the device.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;
using FenviDor.Services.Fs;

using ICSharpCode.Core;

using Newtonsoft.Json;

using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.HMISetting
{
    public class NetPLCSettingsViewModel : ScreenBase<InternetPLCCollection>
    {
        InternetPLCInfo selectedItem;
        ICommand addCommand;
        ICommand removeCommand;
        ICommand editCommand;
        readonly HMIProjectInfo hmi;

        public NetPLCSettingsViewModel(HMIProjectInfo hmi)
        {
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.Project.InternetPLCNode.Name}");

            // Bound directly to the project's collection rather than to a new list.
            Model = hmi.EthernetConnectionInfo.InternetPLCInfos;

            this.hmi = hmi;

            // Hides the system-register option of the IP address and port variables for each PLC
            // present now; PLCs added later through AddItem are not handled here.
            foreach (var plcInfo in Model)
            {
                plcInfo.IPAddressInputInfo.Variable.SysRegIsVisible = false;
                plcInfo.IPPort.Variable.SysRegIsVisible = false;
            }

            // Monitor points are read once here; RemoveItem checks against this snapshot.
            GetMqttPointInit();
        }

        private ObservableCollection<MqttAddressMonitorPointInfoDto> MonitorPointInfo { get; set; }

        /// <summary>
        /// get mqtt address and monitor point 
        /// </summary>
        private void GetMqttPointInit()
        {

            // Only the VariableAddress column is kept, parsed from its JSON text into
            // AddressInfoDto; RemoveItem matches on its DeviceId.
            MonitorPointInfo = new ObservableCollection<MqttAddressMonitorPointInfoDto>();

            DataTable dt = IotMqttDAL.GetIotMqttMonitorPoint();
            foreach (DataRow sr in dt.Rows)
            {
                MqttAddressMonitorPointInfoDto item = new MqttAddressMonitorPointInfoDto();
                AddressInfoDto info = JsonConvert.DeserializeObject<AddressInfoDto>(sr["VariableAddress"].ToString());

                item.VariableAddress = info;
                MonitorPointInfo.Add(item);
            }

        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // The handler is attached only while a view is open and is detached in OnViewClosed.
            hmi.PropertyChanged += Hmi_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            hmi.PropertyChanged -= Hmi_PropertyChanged;
        }

        void Hmi_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the Drivers property matters; other changes on hmi are ignored.
            if (e.PropertyName == "Drivers")
            {
                NotifyOfPropertyChange(() => IsOverDriverLimit);
            }
        }

        public bool IsOverDriverLimit
        {
            get
            {
                return hmi.IsOverDriverLimit;
            }
        }

        public string OverDriverLimitMsg
        {
            get
            {
                // The resource text is used as a format string, with hmi.DriverLimit as argument
                // {0}.
                return string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.HMISetting.OverDriverLimitMsg}"), hmi.DriverLimit);
            }
        }

        protected override object CreateView()
        {
            return new NetPLCSettingsView();
        }

        public InternetPLCInfo SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // There is no equality check, so every assignment raises the notification.
                selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }
        public ICommand AddCommand
        {
            get
            {
                // Commands are created on first access and cached in their fields.
                return addCommand ?? (addCommand = new DelegateCommand(AddItem, () => true));
            }
        }
        public ICommand RemoveCommand
        {
            get
            {
                return removeCommand ?? (removeCommand = new DelegateCommand(() => RemoveItem(SelectedItem), () => SelectedItem != null && SelectedItem != null));
            }
        }
        public ICommand EditCommand
        {
            get
            {
                return editCommand ?? (editCommand = new DelegateCommand(() => EditItem(SelectedItem), () => SelectedItem != null));
            }
        }
        private void EditItem(InternetPLCInfo item)
        {
            // Before the dialog opens, the station-number address is given the item's own device
            // id as the id to ignore.
            item.AddressOfStationNo.IgnoredDeviceId = item.DeviceId;
            var manager = IoC.Get<IWindowManager>();
            // Changes made from here on can be rolled back by CancelEdit.
            item.BeginEdit();
            try
            {
                var vm = new NetPLCDetailsViewModel(item, hmi);

                if (manager.ShowDialog(vm) == true)
                {
                    // A blank alias is replaced by a generated one before the edit is committed.
                    if (string.IsNullOrWhiteSpace(item.DeviceAlias))
                    {
                        item.DeviceAlias = DeviceAliasHelper.GetDeviceAlias(hmi);
                    }
                    item.ApplyEdit();
                }
                else
                {
                    item.CancelEdit();
                }
            }
            catch
            {
                // Any exception from the dialog rolls the item back before it is rethrown.
                item.CancelEdit();
                throw;
            }

        }
        private bool RemoveItem(InternetPLCInfo item)
        {
            // With no current project the null-conditional yields false and this check passes.
            if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.IsAddressLabelIdExistInDevice(item.DeviceId) ?? false)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AddressLabelLinkToPLCNotification}"));
                return false;
            }

            // Uses the monitor points loaded at construction.
            var mqttMonitorPoint = MonitorPointInfo.FirstOrDefault(x => x.VariableAddress.DeviceId == item.DeviceId);
            if (mqttMonitorPoint != null)
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.mqtt.associated.MQTT.parameter.library.monitoring.points}"));
                return false;
            }

            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AreYouSureToRemoveItem}"), StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}"), System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
            {
                // For variable-tag devices the tags are deleted first: through the V2 manager when
                // the device uses the new driver, and through the older manager otherwise.
                if(HmiServices.ProjectService.CurrentProject?.Services.DeviceService.IsVariableTagDevice(item.DeviceId) ?? false)
                {
                    if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(item.DeviceId))
                    {
                        VariableTagManagerV2.Instance.DeleteVariableTagDevice(item.DeviceId, false);
                    }
                    else
                    {
                        VariableTagManager.Instance.DeleteVariableTagDevice(item.DeviceId, false);
                    }
                }
                // The device is removed from the device service before it leaves Model.
                HmiServices.ProjectService.CurrentProject?.Services.DeviceService.RemoveInternetPlcDevice(item.DeviceId);
                
                Model.Remove(item);
                // Keeps the driver count in step with the list; IsOverDriverLimit is refreshed
                // right after.
                hmi.Drivers--;

                NotifyOfPropertyChange(() => IsOverDriverLimit);

                // Returns true only when the user confirmed; every refusal returns false.
                return true;
            }
            return false;
        }
        private void AddItem()
        {
            var manager = IoC.Get<IWindowManager>();
            // AddNew puts a new item in Model; if the dialog is not confirmed, the item is removed
            // again below.
            var newObj = Model.AddNew();

            newObj.AddressOfStationNo.IgnoredDeviceId = newObj.DeviceId;
            var vm = new NetPLCDetailsViewModel(newObj, hmi);

            if (manager.ShowDialog(vm) == true)
            {
                if (string.IsNullOrWhiteSpace(newObj.DeviceAlias))
                {
                    newObj.DeviceAlias = DeviceAliasHelper.GetDeviceAlias(hmi);
                }
                // Drivers is incremented only for confirmed additions, which matches the decrement
                // in RemoveItem.
                hmi.Drivers++;
                NotifyOfPropertyChange(() => IsOverDriverLimit);

            }
            else
            {
                Model.Remove(newObj);
            }
        }

        public void AdvanceSetting()
        {
        }

        public string HelpContextKey => "NetPlc";

        public override System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Error> errorCallback)
        {
            // The identity frame is dequeued and discarded; the index frame that follows picks the
            // PLC.
            locatingContext.Dequeue<IdentityLocationFrame>();
            var index = locatingContext.Dequeue<IndexLocationFrame>();
            var plcs = Model;

            // An index past the end throws, e.g. index 3 when there are three PLCs.
            if (index.Index >= plcs.Count)
            {
                throw new InvalidOperationException("can not find the action.");
            }

            var plc = plcs[index.Index];
            SelectedItem = plc;
            var sp = plc;

            var vm = new NetPLCDetailsViewModel(sp, hmi);
            if (sp != null)
            {
                // The dialog opens later on the message loop, and this method does not wait for
                // it.
                MessageLoop.InvokeAsyncAndForget(() => Show(vm));
            }

            // The remaining frames go to the details view model right away, without waiting for
            // its dialog.
            return vm.Locate(locatingContext, token, errorCallback);
        }

        public void Show(NetPLCDetailsViewModel model)
        {
            var manager = IoC.Get<IWindowManager>();
            // The dialog is modal and its result is ignored.
            manager.ShowDialog(model);
        }
    }
}
