/*
 * Lets the user move an HMI project from one PLC device to another by mapping each source register
 * to a target register, then running the replacement. The constructor records the source device
 * and filters the device list, then picks the first device as the target. Setting TargetDevice
 * first rebuilds TargetRegisters and then rebuilds the default Mappings from it. OK asks for
 * confirmation, saves and backs up the project, and runs IPlcReplaceService with the mappings. It
 * can then delete the old device, and it reloads the project from its file name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.Workbench;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Shared state flows one way: the selected target device decides TargetRegisters, which
    /// decides the default Mappings; MappingItem is the row being edited.
    /// </summary>
    public sealed class ChangePLCNewViewModel : Screen
    {
        private readonly IDeviceService _deviceService;
        private readonly Hmi.Project.IHmiProjectInformation _projectInformation;
        private readonly Torvoto.Services.IFileSystem _fileSystem;
        /// <summary>
        /// Starts non-null so RefreshMappings can Clear and AddRange on it during the constructor.
        /// </summary>
        private ObservableCollection<RegisterMappingItem> _mappings = new ObservableCollection<RegisterMappingItem>();
        private ReadOnlyContinuousCollection<IObservableDevice> _observableDevices;
        private ObservableCollection<IRegister> _targetRegisters = new ObservableCollection<IRegister>();
        private IDevice _targetDevice;
        private RegisterMappingItem _mappingItem;

        /// <summary>
        /// Order matters: ObservableDevices must exist before First() reads it, and SourceDevice
        /// must be set before TargetDevice, whose setter calls RefreshMappings.
        /// </summary>
        public ChangePLCNewViewModel([NotNull] IDeviceService deviceService, [NotNull]IDevice defaultDevice, [NotNull]Hmi.Project.IHmiProjectInformation projectInformation, [NotNull]Torvoto.Services.IFileSystem fileSystem)
        {
            _projectInformation = projectInformation ?? throw new ArgumentNullException(nameof(projectInformation));
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            // Only undefined, COM, Internet PLC and Ethernet PLC devices can be chosen as the
            // target.
            ObservableDevices = deviceService.ObservableDevices.Where(t => t.DeviceType == DeviceType.Undefined || t.DeviceType == DeviceType.COM || t.DeviceType == DeviceType.InternetPLC || t.DeviceType == DeviceType.EthernetPLC);
            var plcId = deviceService.GetPLCIdByDeviceId(defaultDevice.Id);
            var alias = deviceService.GetDeviceAliasByDeviceId(defaultDevice.Id);
            // A device without a PLC id gets 0 here, while CanOK still checks the service for a
            // null PLC id.
            SourceDevice = new DeviceCoreInfo(defaultDevice.Id, alias, plcId ?? 0, defaultDevice.DeviceType);
            // Goes through the setter, so registers and mappings are built here; First throws if
            // no device passed the filter.
            TargetDevice = ObservableDevices.First();
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.ChangePLCViewModel.DisplayName}");
        }

        /// <summary>
        /// Builds a fresh collection of the local device's registers and appends the target's
        /// registers when the target is defined and its configuration implements IHasRegisters. For
        /// an Undefined target only local registers remain. Replacing the collection through the
        /// setter notifies the view.
        /// </summary>
        void RefreshTargetRegs()
        {
            TargetRegisters =_deviceService.GetLocalDevice().GetConfiguration().Registers.ToObservableCollection();
            if (TargetDevice == null || TargetDevice.DeviceType == DeviceType.Undefined) return;
            var configuration = TargetDevice.GetConfiguration();
            var registers = (configuration as IHasRegisters)?.Registers;
            if (registers != null)
                foreach (var variable in registers) TargetRegisters.Add(variable);
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The view.</returns>
        public override object GetView(object context = null) => new ChangePLCNewView();

        /// <summary>
        /// Target Changed Event.
        /// </summary>
        public void TargetChanged()
        {
            // When the user picks another target register for the selected row, its start address
            // resets to that register's MinAddress.
            if (MappingItem?.Target != null)
            {
                MappingItem.StartAddress = (int) MappingItem.Target.MinAddress;
            }
        }

        /// <summary>
        /// Refresh Mappings.
        /// </summary>
        private void RefreshMappings()
        {
            // Without a source, a target or any target registers, the existing Mappings are left
            // unchanged.
            if (SourceDevice == null || TargetDevice == null || !_targetRegisters.Any()) return;
            var configuration = _deviceService.GetRegInfosByDeviceId(SourceDevice.DeviceId);
            if (configuration == null) return;
            // Pairs a source register with the target register of the same address width and name.
            // Otherwise a non-bit register falls back to the one named LW and a bit register to
            // LB; First throws if that fallback is absent.
            RegisterMappingItem DefaultRegister(IRegisterInfo x)
            {
                var mappingItem = new RegisterMappingItem {Source = x};
                var item = mappingItem;
                var register = _targetRegisters.FirstOrDefault(s => s.AddressWidth == x.AddressWidth && s.Name == x.Name);
                if (register == null)
                {
                    register = x.AddressWidth != AddressWidthType.Bit ? _targetRegisters.First(t => t.Name == "LW") : _targetRegisters.First(t => t.Name == "LB");
                }
                item.Target = register;
                return mappingItem;
            }

            // Cleared and refilled in place rather than replaced, so the instance bound by the
            // view stays the same.
            Mappings.Clear();
            // Rows are ordered by address width, then by name.
            Mappings.AddRange(configuration.Select(DefaultRegister).OrderBy(x => x.Source.AddressWidth).ThenBy(x => x.Source.Name));
            // Every row starts at its target register's minimum address; TargetChanged applies the
            // same rule when the user edits a row.
            foreach (var mappingItem in Mappings)
            {
                mappingItem.StartAddress = (int) mappingItem.Target.MinAddress;
            }
        }

        /// <summary>
        /// Opens the communication settings page matching the target type; a null target or any
        /// other type opens the local COM page.
        /// </summary>
        public void Add()
        {
            if (TargetDevice != null)
                switch (TargetDevice.DeviceType)
                {
                    case DeviceType.EthernetPLC:
                        Torvoto.Core.AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.Ethernet);
                        break;
                    case DeviceType.InternetPLC:
                        Torvoto.Core.AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.Internet);
                        break;
                    default:
                        Torvoto.Core.AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.LocalCom);
                        break;
                }
            else
                Torvoto.Core.AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.LocalCom);
        }

        /// <summary>
        /// Can OK.
        /// </summary>
        public bool CanOK => SourceDevice != null && TargetDevice != null && SourceDevice.Id != TargetDevice.Id && _deviceService.GetPLCIdByDeviceId(SourceDevice.Id) != null;

        /// <summary>
        /// OK body.
        /// </summary>
        public void OK()
        {
            // Source name and target alias are only used to fill the confirmation and completion
            // messages.
            var localPlc = SourceDevice.Name;
            var targetPlc = _deviceService.GetDeviceAliasByDeviceId(TargetDevice.Id);
            var check = MessageService.AskQuestion(
                StringParser.Parse("${res:PlcReplace_ConfirmInfo}")
                    .FormatWith(localPlc, targetPlc), ICSharpCode.Core.StringParser.Parse("${res:操作确认}"));
            if (check)
            {
                PerfLog.AddPerfLog("ChangePLC", LogType.Info);
                // The dialog closes before the long project work starts.
                TryClose(true);
                // Views are closed and saved before the backup copies the project directory.
                Services.Fs.Workbench.CloseAllViewsAndSave();
                // A failed backup only shows a message; the replacement still runs.
                if (!BackupCurrentProject())
                    MessageService.ShowMessage(StringParser.Parse("${res:PlcReplace_BackupFailed}"));
                var replaceService = Torvoto.Infrastructure.IoC.Resolve<IPlcReplaceService>();
                // The wait dialog is disposed when ReplacePlcNew returns or throws.
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Progress.ReplacePlc}")))
                {
                    monitor.Progress = double.NaN;
                    replaceService.ReplacePlcNew(Mappings, SourceDevice, TargetDevice);
                }
                // If the source device still exists after replacement, the user is asked whether
                // to delete it.
                var comDevice = _deviceService.GetDeviceByDeviceId(SourceDevice.Id);
                if (comDevice != null)
                {
                    var answer = MessageService.AskQuestion(StringParser.Parse("${res:PlcReplace_Finished}")
                        .FormatWith(localPlc), StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}"));
                    if (answer)
                    {
                        // Variable tag data is removed through the V2 manager or the older
                        // manager, depending on the driver. The device itself is then removed by
                        // type; other types are not removed by the switch.
                        if (_deviceService.IsVariableTagDevice(comDevice.Id))
                        {
                            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(comDevice.Id))
                            { 
                                VariableTagManagerV2.Instance.DeleteVariableTagDevice(comDevice.Id, true);
                            }
                            else
                            {
                                VariableTagManager.Instance.DeleteVariableTagDevice(comDevice.Id, true);
                            }
                        }
                        switch (comDevice.DeviceType)
                        {
                            case DeviceType.InternetPLC:
                                _deviceService.RemoveInternetPlcDevice(comDevice.Id);
                                break;
                            case DeviceType.EthernetPLC:
                                _deviceService.RemoveEthernetPlcDevice(comDevice.Id);
                                break;
                            case DeviceType.COM:
                                _deviceService.RemoveComDevice(comDevice.Id);
                                break;
                        }
                    }
                }
                // The file name is captured before closing so the same project can be loaded
                // again.
                var name = FsProjectService.CurrentProject.FileName;
                FsProjectService.CloseCurrentProject(true);
                FsProjectService.LoadProject(name);
            }
        }

        /// <summary>
        /// Copies the project to Backups/Name_Version_NN, with a two-digit sequence taken from
        /// existing folders that share the Name_Version prefix. Returns false after showing an
        /// error when the copy fails.
        /// </summary>
        private bool BackupCurrentProject()
        {
            var projectBackDir = new DirectoryInfo(_projectInformation.ProjectDirectory.CombineDirectory("Backups"));
            if (!projectBackDir.Exists)
                projectBackDir.Create();
            var dirName = _projectInformation.Name + "_" + Versioning.GetVersion().ToString(2);
            // Takes the two characters after the prefix and underscore from each matching folder
            // and keeps the numeric ones. Max compares strings, which orders two-digit values
            // numerically, and it returns null when nothing matches.
            var temp = projectBackDir.GetDirectories().Select(t => t.Name).Where(t => t.StartsWith(dirName)).Select(t => t.Substring(dirName.Length + 1, 2)).Where(t => int.TryParse(t, out int _)).Max();
            // Null or empty gives "00"; 04 gives "05"; 09 gives "10"; 42 gives "43"; 99 wraps to
            // "00".
            temp = string.IsNullOrEmpty(temp) ? "00" : int.Parse(temp) < 9 ? "0" + (int.Parse(temp) + 1) : int.Parse(temp) + 1 < 100 ? (int.Parse(temp) + 1).ToString() : "00";
            var folder = _projectInformation.ProjectDirectory.CombineDirectory("Backups").CombineDirectory(dirName + "_" + temp);
            try
            {
                // The target folder lies inside the project directory itself, and the Backups name
                // is passed to the copy call.
                _fileSystem.CopyDirectory(_projectInformation.ProjectDirectory, folder, "Backups", false);
                return true;
            }
            catch (Exception e)
            {
                // The partly written backup folder is deleted; the caller then shows its own
                // failure message as well.
                MessageService.ShowError(StringParser.Format("${res:HMI_UpgradeProject_BackupFailed}", e.Message));
                _fileSystem.DeleteDirectory(folder, false);
                return false;
            }
        }

        public ReadOnlyContinuousCollection<IObservableDevice> ObservableDevices
        {
            get => _observableDevices;
            set
            {
                // Each property setter skips equal values so the view is not notified without a
                // change.
                if (Equals(value, _observableDevices)) return;
                _observableDevices = value;
                NotifyOfPropertyChange(() => ObservableDevices);
            }
        }

        /// <summary>
        /// Set once in the constructor and never replaced.
        /// </summary>
        public DeviceCoreInfo SourceDevice { get; }

        public IDevice TargetDevice
        {
            get => _targetDevice;
            set
            {
                // CanOK depends on the target, so it is notified too. RefreshTargetRegs must run
                // before RefreshMappings because mappings pick their targets from the new register
                // list.
                if (Equals(value, _targetDevice)) return;
                _targetDevice = value;
                NotifyOfPropertyChange(() => TargetDevice);
                NotifyOfPropertyChange(() => CanOK);
                RefreshTargetRegs();
                RefreshMappings();
            }
        }

        /// <summary>
        /// The row selected in the view, which TargetChanged reads.
        /// </summary>
        public RegisterMappingItem MappingItem
        {
            get => _mappingItem;
            set
            {
                if (Equals(value, _mappingItem)) return;
                _mappingItem = value;
                NotifyOfPropertyChange(() => MappingItem);
            }
        }

        public ObservableCollection<RegisterMappingItem> Mappings
        {
            get => _mappings;
            set
            {
                if (Equals(value, _mappings)) return;
                _mappings = value;
                NotifyOfPropertyChange(() => Mappings);
            }
        }

        public ObservableCollection<IRegister> TargetRegisters
        {
            get => _targetRegisters;
            set
            {
                if (Equals(value, _targetRegisters)) return;
                _targetRegisters = value;
                NotifyOfPropertyChange(() => TargetRegisters);
            }
        }
    }
}
