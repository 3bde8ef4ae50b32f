/*
 * Rebinds every address in an HMI project that points at one device so it points at another device
 * or at a local register, then saves the edited stores. There are two separate flows. Replace
 * passes window, address label, configuration, device, formula and macro addresses through
 * ReplacePlc, using RegisterMapping entries and SerialPLCConfig register data. ReplacePlcNew works
 * on the currently open project through ReplacePlcCoreNew, using RegisterMappingItem entries and
 * the target device's configuration. In both flows each address is edited in place, and each store
 * is then written back through its own Save call.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Collection;
using DirectoryName = Torvoto.DirectoryName;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Hmi.Models.WatchAddressTable;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Hmi.Window;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.View;
using FenviDor.Workbench;
using Torvoto.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace FenviDor.HMI.HMISetting.PlcReplacing
{
    /// <summary>
    /// <see cref="IPlcReplaceService"/> 的默认实现。
    /// </summary>
    public class DefaultPlcReplaceService : IPlcReplaceService
    {
        /// <summary>
        /// Creates one address provider per window model inside the window walks of both flows. The
        /// provider's GetAddresses yields the component addresses that get edited.
        /// </summary>
        private readonly IComponentAddressProviderFactory _factory;
        /// <summary>
        /// Expands the resource placeholder into the action name passed to OperateAllWindows.
        /// </summary>
        private readonly IStringParser _stringParser;
        /// <summary>
        /// Receives a warning for each address whose register has no mapping entry. The address is
        /// still processed afterwards.
        /// </summary>
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// 使用指定的组件地址提供程序工厂和字符串解析器来创建 <see cref="DefaultPlcReplaceService"/> 的新实例。
        /// </summary>
        /// <param name="factory">组件地址提供程序工厂。</param>
        /// <param name="stringParser">字符串解析器。</param>
        /// <param name="loggingService">日志服务。</param>
        /// <exception cref="ArgumentNullException"><paramref name="factory"/> 为 <see langword="null"/>。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="stringParser"/> 为 <see langword="null"/>。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="loggingService"/> 为 <see langword="null"/>。</exception>
        public DefaultPlcReplaceService([NotNull]IComponentAddressProviderFactory factory, [NotNull] IStringParser stringParser, [NotNull]ILoggingService loggingService)
        {
            // Each dependency is checked once here, so the replace methods can use the fields
            // without further null checks.
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
            _stringParser = stringParser ?? throw new ArgumentNullException(nameof(stringParser));
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
        }

        /// <summary>
        /// 将指定工程中的所有地址里绑定源设备的部分换成绑定到目标设备上。
        /// </summary>
        /// <param name="project">HMI工程。</param>
        /// <param name="oldDevice">原有设备。</param>
        /// <param name="newDevice">变换后的设备。</param>
        /// <param name="oldPlc">作为变换前对象的 PLC 信息。</param>
        /// <param name="newPlc">作为替换后对象的 PLC 信息。</param>
        /// <param name="mappings">已有的替换设定信息。</param>
        /// <remarks>
        /// <para>
        /// 不会修改 <paramref name="mappings"/> 的内容。
        /// </para>
        /// </remarks>
        public void Replace(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            // 关闭所有已打开画面
            Fs.Workbench.CloseAllViewsAndSave();

            // 从以下4个对象开始替换：
            // 画面(内部组件的属性)、地址标签、配置、设备的软继电器
            // 然后是：公式库,宏库

            // 替换画面部分。
            ReplaceWindow(project, oldDevice, newDevice, oldPlc, newPlc, mappings);

            // 替换地址标签。
            ReplaceAddressLabel(project, oldDevice, newDevice, oldPlc, newPlc, mappings);

            // 替换配置。
            ReplaceConfiguration(project, oldDevice, newDevice, oldPlc, newPlc, mappings);

            // 替换设备状态字。
            ReplaceDevice(project, oldDevice, newDevice, oldPlc, newPlc, mappings);

            // 替换公式内容。
            ReplaceFormula(project, oldDevice, newDevice, oldPlc, newPlc, mappings);

            // 替换宏内容。
            ReplaceMacro(project, oldDevice, newDevice, oldPlc, newPlc, mappings);
        }

        /// <inheritdoc />
        public void OpenPlcReplaceView(IDevice defaultDevice)
        {
            // Without an open project there is nothing to replace, so no dialog is shown.
            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
                return;

            // The dialog view model gets the project's device service, the device to preselect,
            // the project information and a file system resolved from the IoC container.
            var planSwitchViewModelNew = new ChangePLCNewViewModel(project.Services.DeviceService, defaultDevice, project.ProjectInformation, Torvoto.Infrastructure.IoC.Resolve<IFileSystem>());
            // ShowDialog is modal, so this call returns only after the dialog closes.
            Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(planSwitchViewModelNew, null, WindowManagerSettings.DefaultShowDialogSettings);
        }


        /// <summary>
        /// Old-flow macro step. Every address the macro service reports goes through ReplacePlc,
        /// which ignores addresses not on oldDevice.
        /// </summary>
        private void ReplaceMacro(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            IMacroService macroService = project.Services.MacroService;

            foreach (var address in macroService.GetAddresses())
            {
                ReplacePlc(project, address, oldDevice, newDevice, oldPlc, newPlc, mappings);
            }

            // The macro service is saved once after the loop, even when no address matched.
            macroService.Save();
        }

        /// <summary>
        /// Old-flow formula step. It follows the same pattern as the macro step: visit every
        /// formula address, then save the formula service once.
        /// </summary>
        private void ReplaceFormula(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            IFormulaService formulaService = project.Services.FormulaService;

            foreach (var address in formulaService.GetAddresses())
            {
                ReplacePlc(project, address, oldDevice, newDevice, oldPlc, newPlc, mappings);
            }

            formulaService.Save();
        }

        /// <summary>
        /// Old-flow device step. It covers addresses held by the device service itself, then saves
        /// that service.
        /// </summary>
        private void ReplaceDevice(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            IDeviceService deviceService = project.Services.DeviceService;

            foreach (var address in deviceService.GetAddresses())
            {
                ReplacePlc(project, address, oldDevice, newDevice, oldPlc, newPlc, mappings);
            }

            deviceService.Save();
        }

        /// <summary>
        /// The configuration step has no Save call of its own. The edits land in the address
        /// objects that the configuration service returned.
        /// </summary>
        private void ReplaceConfiguration(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            foreach (var address in project.Services.ConfigurationService.GetAddresses())
            {
                ReplacePlc(project, address, oldDevice, newDevice, oldPlc, newPlc, mappings);
            }
        }

        private void ReplaceAddressLabel(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            IAddressLabelService addressLabelService = project.Services.AddressLabelService;
            // Labels are walked through the service's live collection, so each label's Address
            // object is edited directly.
            foreach (IAddressLabel label in addressLabelService.Labels)
            {
                // ReplacePlc reports a bool so that only labels whose address was actually
                // rewritten are announced as changed.
                if (ReplacePlc(project, label.Address, oldDevice, newDevice, oldPlc, newPlc, mappings))
                {
                    addressLabelService.NotifyLabelChanged(label.Id);
                }
            }
            // The label store is saved once, after all labels are processed.
            addressLabelService.Save();
        }

        private void ReplaceWindow(IHmiProject project, Guid oldDevice, Guid newDevice, SerialPLCConfig oldPlc, SerialPLCConfig newPlc, IList<RegisterMapping> mappings)
        {
            // The parsed text becomes the action name given to OperateAllWindows for the whole
            // batch of window edits.
            string actionName = _stringParser.Parse("${res:StationNoReplacementAction}");

            project.Services.WindowService.OperateAllWindows(model =>
            {
                // A fresh provider is built for each window model. Its addresses belong to that
                // window's components.
                IComponentAddressProvider provider = _factory.Create(model);
                foreach (var address in provider.GetAddresses())
                {
                    ReplacePlc(project, address, oldDevice, newDevice, oldPlc, newPlc, mappings);
                }
            }, actionName);
        }

        /// <summary>
        /// Rewrites one address for the old flow. It returns false for addresses on other devices,
        /// for label addresses and for adapters without Raw data. It returns true for every other
        /// address on oldDevice. An address with no matching mapping still returns true: it is
        /// moved to the local device and keeps its register id.
        /// </summary>
        private bool ReplacePlc([NotNull]IHmiProject project, [NotNull] IWritableAddress target, Guid oldDevice, Guid newDevice, [NotNull] SerialPLCConfig oldPlc, [NotNull] SerialPLCConfig newPlc, [NotNull] IEnumerable<RegisterMapping> mappings)
        {
            if (target.DeviceId != oldDevice)
                return false;

            if (target.IsLabelAddress)
                return false;

            // ReSharper disable once SuspiciousTypeConversion.Global
            if (target is NewAddressToWriteableAddressAdapter adapter)
            {
                // Adapter addresses are rewritten through their Raw data, not through the
                // adapter's own setters.
                INewAddress newAddress = adapter.NewAddress;

                if (newAddress.Raw == null)
                    return false;

                // Mapping sources are compared by real register id on both sides, as
                // ReplacePlcCoreNew compares them.
                var mapping = mappings.FirstOrDefault(x => AddressHelper.GetRealRegisterId(x.Source.Id) == AddressHelper.GetRealRegisterId(target.RegisterId));
                // A missing mapping is only logged. The address is still moved by the branch
                // below.
                if (mapping == null)
                {
                    _loggingService.WarnFormatted("No mapping information specified for register '{0}' of device '{1}'.(address: {2})", target.RegisterId, target.DeviceId, target.DeviceAndAbbreviation);
                }

                // An unmapped register and a mapping whose target is local both send the address
                // to the local device. The register id changes only when a mapping exists.
                if (mapping == null || mapping.Target.IsLocal)
                {
                    newAddress.Raw.DeviceId = project.Services.DeviceService.GetLocalDeviceId();
                    if (mapping != null)
                        newAddress.Raw.RegisterId = mapping.Target.GetCombinedRegisterId();
                }
                else
                {
                    // The old register is looked up by real id and width to learn whether it had a
                    // sub-address part and how many bits that part takes.
                    var oldReg = oldPlc.GetRegister(RegisterInfo.GetRealId(target.RegisterId), RegisterInfo.GetAddressWidthType(target.RegisterId));

                    // The main and sub address are flattened into one main address only when the
                    // old register has sub-addresses and the mapped target has none. For example,
                    // with SubAddrLen 3, MainAddress 10 and SubAddress 3 become 10 * 8 + 3 = 83. A
                    // null oldReg skips this step.
                    if (oldReg != null && oldReg.HasSubAddr && !mapping.Target.HasSubAddr)
                    {
                        // Address的显示字符串里并没有显示Sub，如果这里“位转字”，按照MainAddress * 16 + SubAddress转换
                        newAddress.Raw.MainAddress = (newAddress.Raw.MainAddress * (uint)(1 << (int)oldReg.SubAddrLen)) + newAddress.Raw.SubAddress;
                    }
                    // The adapter branch stores the target's id from GetCombinedRegisterId. The
                    // plain branch below assigns Target.Id instead.
                    newAddress.Raw.DeviceId = newDevice;
                    newAddress.Raw.RegisterId = mapping.Target.GetCombinedRegisterId();

                    // An address whose station comes from a station reference keeps that
                    // reference. Every other address takes the new PLC's DefaultStationNo.
                    if (!target.UseStationReference)
                        newAddress.Raw.StationNo = newPlc.DefaultStationNo;
                }
            }
            else
            {
                // Plain addresses match the mapping source id exactly. Neither side is reduced to
                // a real register id as in the adapter branch, so a width-combined id has to equal
                // Source.Id as stored.
                var mapping = mappings.FirstOrDefault(x => x.Source.Id == target.RegisterId);
                if (mapping == null)
                {
                    _loggingService.WarnFormatted("No mapping information specified for register '{0}' of device '{1}'.(address: {2})", target.RegisterId, target.DeviceId, target.DeviceAndAbbreviation);
                }

                if (mapping == null || mapping.Target.IsLocal)
                {
                    target.DeviceId = project.Services.DeviceService.GetLocalDeviceId();
                    if (mapping != null)
                        target.RegisterId = mapping.Target.Id;
                }
                else
                {
                    var oldReg = oldPlc.GetRegister(RegisterInfo.GetRealId(target.RegisterId), RegisterInfo.GetAddressWidthType(target.RegisterId));

                    // Same flattening as the adapter branch, applied to the address's own
                    // MainAddress and SubAddress.
                    if (oldReg != null && oldReg.HasSubAddr && !mapping.Target.HasSubAddr)
                    {
                        // Address的显示字符串里并没有显示Sub，如果这里“位转字”，按照MainAddress * 16 + SubAddress转换
                        target.MainAddress = target.MainAddress * (uint)(1 << (int)oldReg.SubAddrLen) + target.SubAddress;
                    }
                    target.DeviceId = newDevice;
                    // Device and register are assigned only after the old register lookup above,
                    // because that lookup reads the original RegisterId.
                    target.RegisterId = mapping.Target.Id;

                    if (!target.UseStationReference)
                        target.StationNo = newPlc.DefaultStationNo;
                }

            }
            // Reached by every non-label address on oldDevice, whether or not a mapping was found.
            return true;
        }

        public void ReplacePlcNew(IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            // The new flow always works on the currently open project. With none open, nothing is
            // touched.
            IHmiProject project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
                return;

            // Labels run first and save their file. Later steps resolve label addresses inside
            // windows, configuration, formulas, macros and device addresses by loading the label
            // library from disk in ReplacePlcCoreNew.
            ReplaceAddressLabelNew(project, mappings, sourceDevice, targetDevice);
            ReplaceWindowNew(project, mappings, sourceDevice, targetDevice);
            ReplaceConfigurationNew(project, mappings, sourceDevice, targetDevice);
            ReplaceFormulaNew(project, mappings, sourceDevice, targetDevice);
            ReplaceMacroNew(project, mappings, sourceDevice, targetDevice);
            ReplaceDeviceNew(project, mappings, sourceDevice, targetDevice);
        }

        /// <summary>
        /// 替换多变量驱动数据文件。
        /// </summary>
        private void ReplaceVariableTag(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            // The copy happens only when both the source and the target device are variable-tag
            // devices. Otherwise the method does nothing.
            if (project.Services.DeviceService.IsVariableTagDevice(sourceDevice.Id) && project.Services.DeviceService.IsVariableTagDevice(targetDevice.Id))
            {
                int oldPortId = project.Services.DeviceService.GetPortId(sourceDevice.Id);
                int newPortId = project.Services.DeviceService.GetPortId(targetDevice.Id);

                // Files are named by port id. With old port 1 and new port 3, drv_1.csv under
                // HMI\System\StructTags is copied to drv_3.csv.
                var oldFile = System.IO.Path.Combine(project.ProjectInformation.ProjectDirectory, @"HMI\System\StructTags", $"drv_{oldPortId}.csv");
                if (File.Exists(oldFile))
                {
                    var newFile = System.IO.Path.Combine(project.ProjectInformation.ProjectDirectory, @"HMI\System\StructTags", $"drv_{newPortId}.csv");
                    // Overwrite is true, so an existing file for the new port is replaced. A
                    // missing source file means nothing is copied.
                    File.Copy(oldFile, newFile, true);
                }
            }
        }

        private void ReplaceWatchAddressNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            DirectoryName projectDirectory = project.ProjectInformation.ProjectDirectory;
            // The table is loaded into a model, and the provider below hands out addresses that
            // belong to that same model. That model is what gets saved at the end.
            WatchAddressTableModel watchAddressTableModel = WatchAddressTableModel.Load(HmiPathManager.WatchAddressTable.GetWatchAddressTableConfigFileName(projectDirectory));
            WatchAddressProvider provider = new WatchAddressProvider(watchAddressTableModel);
            // Candidates are non-null addresses on the source device plus every label address,
            // whatever its device id. Label addresses are resolved through their label in
            // ReplacePlcCoreNew.
            IEnumerable<IWritableAddress> addresses = provider.GetAddresses().Where(t => t != null && !t.IsNull && (t.DeviceId == sourceDevice.Id || t.IsLabelAddress));

            foreach (var address in addresses)
            {
                // The address itself is rewritten first. Each nested address is handled next, and
                // only if it also points at the source device.
                ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                if (address.UseAddressReference && address.AddressReference != null && address.AddressReference.DeviceId == sourceDevice.Id)
                {
                    ReplacePlcCoreNew(project, mappings, sourceDevice, address.AddressReference as IWritableAddress, targetDevice);
                }
                // Station and indirect sub-index addresses are remapped only when the target is
                // not the local device. The local branches clear the station reference and set the
                // sub-index type to Constant instead.
                if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                {
                    if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                    }
                    if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                    }
                }
            }

            // The save path is built directly from the project directory, not from the file name
            // used for loading.
            string watchAddressTableFileName = System.IO.Path.Combine(projectDirectory, @"HMI\System\WatchAddressTable.cfg");
            watchAddressTableModel.Save(watchAddressTableFileName);
        }

        private void ReplaceMacroNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            DirectoryName projectDirectory = project.ProjectInformation.ProjectDirectory;
            // Macros are loaded in parallel and materialized once. This way the provider's edits
            // and the save loop work on the same model instances and the macros are not read
            // again.
            IEnumerable<MacroModel> loadedMacroModels = MacroModel.ParallelLoadMacros(projectDirectory);
            MacroModel[] macroModels = loadedMacroModels as MacroModel[] ?? loadedMacroModels.ToArray();
            MacroLibAddressProvider provider = new MacroLibAddressProvider(macroModels);
            // Uses the same candidate filter as the other new-flow stores: the source device's
            // addresses plus all label addresses.
            IEnumerable<IWritableAddress> addresses = provider.GetAddresses().Where(t => t != null && !t.IsNull && (t.DeviceId == sourceDevice.Id || t.IsLabelAddress));

            foreach (IWritableAddress address in addresses)
            {
                ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                if (address.UseAddressReference && address.AddressReference != null && address.AddressReference.DeviceId == sourceDevice.Id)
                {
                    ReplacePlcCoreNew(project, mappings, sourceDevice, address.AddressReference as IWritableAddress, targetDevice);
                }
                if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                {
                    if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                    }
                    if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                    }
                }
            }

            // Every loaded macro is written back to <UniqueId>.cfg under HMI\Macro, whether or not
            // any of its addresses changed.
            foreach (MacroModel macroModel in macroModels)
            {
                macroModel.Save(System.IO.Path.Combine(projectDirectory + @"\HMI\Macro\", $"{macroModel.UniqueId}.cfg"));
            }
        }

        private void ReplaceFormulaNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            DirectoryName projectDirectory = project.ProjectInformation.ProjectDirectory;
            IEnumerable<FormulaModel> loadedFormulaModels = FormulaModel.ParallelLoadFormulas(projectDirectory);
            // Like the macros, the formulas are materialized once so the addresses edited and the
            // models saved are the same objects.
            FormulaModel[] formulaModels = loadedFormulaModels as FormulaModel[] ?? loadedFormulaModels.ToArray();
            FormulaLibAddressProvider provider = new FormulaLibAddressProvider(formulaModels);
            // Formula addresses of this version carry no device-filter readings (the value types
            // another version excluded here), so every address on the old device is remapped.
            var formulaAddresses = provider.GetAddresses().Where(t => t != null && !t.IsNull && (t.DeviceId == sourceDevice.Id || t.IsLabelAddress));

            foreach (var address in formulaAddresses)
            {
                ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                if (address.UseAddressReference && address.AddressReference != null && address.AddressReference.DeviceId == sourceDevice.Id)
                {
                    ReplacePlcCoreNew(project, mappings, sourceDevice, address.AddressReference as IWritableAddress, targetDevice);
                }
                if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                {
                    if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                    }
                    if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                    }
                }
            }

            // Every formula is saved by name, as NormalInfo.Name plus .cfg under
            // HMI\System\Recipe, changed or not.
            foreach (FormulaModel formulaModel in formulaModels)
            {
                var path = System.IO.Path.Combine(projectDirectory + @"\HMI\System\Recipe\", $"{formulaModel.NormalInfo.Name}.cfg");
                formulaModel.Save(path);
            }
        }

        private void ReplaceDeviceNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            IDeviceService deviceService = project.Services.DeviceService;
            IEnumerable<IWritableAddress> es = deviceService.GetAddresses();
            // The device service's addresses get the same filter and nested-address handling as
            // the other stores.
            var addresses = deviceService.GetAddresses().Where(t => t != null && !t.IsNull && (t.DeviceId == sourceDevice.Id || t.IsLabelAddress));

            foreach (var address in addresses)
            {
                ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                if (address.UseAddressReference && address.AddressReference != null && address.AddressReference.DeviceId == sourceDevice.Id)
                {
                    ReplacePlcCoreNew(project, mappings, sourceDevice, address.AddressReference as IWritableAddress, targetDevice);
                }
                if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                {
                    if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                    }
                    if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                    }
                }
            }

            // The device service is saved once after all of its addresses are processed.
            deviceService.Save();
        }

        private void ReplaceConfigurationNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            IHmiConfigurationService configurationService = project.Services.ConfigurationService;
            DirectoryName projectDirectory = project.ProjectInformation.ProjectDirectory;
            // Configuration addresses are read for the project directory. They are written back
            // for that same directory after the loop.
            var addresses = configurationService.GetAddresses(projectDirectory).Where(t => t != null && !t.IsNull && (t.DeviceId == sourceDevice.Id || t.IsLabelAddress));

            foreach (var address in addresses)
            {
                ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                if (address.UseAddressReference && address.AddressReference != null && address.AddressReference.DeviceId == sourceDevice.Id)
                {
                    ReplacePlcCoreNew(project, mappings, sourceDevice, address.AddressReference as IWritableAddress, targetDevice);
                }
                if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                {
                    if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                    }
                    if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                    }
                }
            }

            configurationService.Save(projectDirectory);
        }

        private void ReplaceAddressLabelNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            DirectoryName projectDirectory = project.ProjectInformation.ProjectDirectory;
            var addressLabelConfigFileName = HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(projectDirectory);
            // The label library is loaded straight from its config file. The edited model, not the
            // service, is what gets saved below.
            AddressLabelLibModel addressLabelLibModel = AddressLabelLibModel.Load(addressLabelConfigFileName);
            IAddressLabelService addressLabelService = project.Services.AddressLabelService;
            // The provider is given both the loaded labels and the service. The addresses it
            // yields are edited in place and then saved with the model.
            AddressLabelAddressProvider provider = new AddressLabelAddressProvider(addressLabelLibModel.AddressLabels, addressLabelService);
            // The filter keeps labels on the source device only. Label addresses are not followed
            // here, and no AddressReference is handled, only station and sub-index addresses.
            IEnumerable<IWritableAddress> addresses = provider.GetAddresses().Where(t => !t.IsNull && t.DeviceId == sourceDevice.Id);

            foreach (var address in addresses)
            {
                ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                // As in the other stores, nested station and sub-index addresses are remapped only
                // when the target is not the local device.
                if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                {
                    if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                    }
                    if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                    }
                }
            }

            // The label file is written here, before ReplacePlcNew moves on to its other steps.
            string filePath = System.IO.Path.Combine(projectDirectory, "Global\\AddressLabelLibInfo.cfg");
            addressLabelLibModel.Save(filePath);

            // Every label in the library is announced as changed after the save, including labels
            // that were not remapped.
            foreach (AddressLabelModel label in addressLabelLibModel.AddressLabels)
            {
                addressLabelService.NotifyLabelChanged(label.Id);
            }
        }

        private void ReplaceWindowNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IDevice targetDevice)
        {
            string actionName = _stringParser.Parse("${res:StationNoReplacementAction}");

            // OperateAllWindows visits each window model with the parsed action name. All edits
            // happen inside this callback on that window's addresses.
            project.Services.WindowService.OperateAllWindows(model =>
            {
                IComponentAddressProvider provider = _factory.Create(model);
                // Same candidate filter as the other stores: non-null addresses on the source
                // device plus all label addresses.
                var addresses = provider.GetAddresses().Where(t => t != null && !t.IsNull && (t.DeviceId == sourceDevice.Id || t.IsLabelAddress));
                foreach (var address in addresses)
                {
                    ReplacePlcCoreNew(project, mappings, sourceDevice, address, targetDevice);
                    if (address.UseAddressReference && address.AddressReference != null && address.AddressReference.DeviceId == sourceDevice.Id)
                    {
                        ReplacePlcCoreNew(project, mappings, sourceDevice, address.AddressReference as IWritableAddress, targetDevice);
                    }
                    if (project.Services.DeviceService.GetLocalDeviceId() != targetDevice.Id)
                    {
                        if (address.UseStationReference && address.StationAddress != null && address.StationAddress.DeviceId == sourceDevice.Id)
                        {
                            ReplacePlcCoreNew(project, mappings, sourceDevice, address.StationAddress as IWritableAddress, targetDevice);
                        }
                        if (address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null && address.NewSubAddressIndex.DeviceId == sourceDevice.Id)
                        {
                            ReplacePlcCoreNew(project, mappings, sourceDevice, address.NewSubAddressIndex as IWritableAddress, targetDevice);
                        }
                    }
                }
            }, actionName);
        }

        /// <summary>
        /// Rewrites one address for the new flow. A label address takes device, register and
        /// station reference from the label it names. Any other address is matched to a mapping
        /// item by real register id and width, then sent either to a local register or to the
        /// target PLC with its offset preserved.
        /// </summary>
        private void ReplacePlcCoreNew(IHmiProject project, IList<RegisterMappingItem> mappings, IDeviceCoreInfo sourceDevice, IWritableAddress target, IDevice targetDevice)
        {
            if (target.IsLabelAddress)
            {
                // The label library is reloaded from disk for every label address. A label id with
                // no entry leaves the target unchanged.
                AddressModel address = AddressLabelLibModel.Load(HmiPathManager.AddressLabel.GetAddressLabelConfigFileName(project.ProjectInformation.ProjectDirectory)).AddressLabels.FirstOrDefault(t => t.Id == target.AddressLabelId)?.AddressInfo;
                if (address != null)
                {
                    target.DeviceId = address.DeviceId;
                    target.RegisterId = address.RegisterId;
                    // Only a set station reference is copied. A label without one leaves the
                    // target's station settings as they were.
                    if (address.UseStationReference)
                    {
                        target.UseStationReference = true;
                        target.SetStationAddress(address.StationAddress);
                    }
                }
                return;
            }
            else
            {
                // When TryGetRegister finds the old register, its width and MinAddress are used.
                // Otherwise both are recovered below from the register id and the source device's
                // register infos.
                IRegister oldreg = AddressHelper.TryGetRegister(target, project.Services.DeviceService);

                // 地址的类型（字位）
                AddressWidthType addressWidthType = AddressWidthType.Bit;

                IRegisterInfo regInfo = null;

                if (oldreg == null)
                {
                    // The register info must match both the width and the full register id within
                    // the source device's register list.
                    addressWidthType = target.RegisterId.GetAddressWidthType();
                    regInfo = project.Services.DeviceService.GetRegInfosByDeviceId(sourceDevice.DeviceId).FirstOrDefault(t => t.AddressWidth == addressWidthType && t.Id == target.RegisterId);
                }

                // oldMainAddress is the first address of the old register, or 0 if no register
                // info is found. The helpers subtract it so the address keeps its offset within
                // the register.
                uint oldMainAddress = (oldreg == null) ? regInfo?.MinAddress ?? 0 : oldreg.MinAddress;


                RegisterMappingItem mappingItem;

                if (oldreg == null)
                {
                    // 根据时序表里的旧软继电器名称和软继电器位置类型得到对应的 新软继电器配置 (mapping中Source是旧软继电器，Target是新软继电器)
                    mappingItem = mappings.FirstOrDefault(x => x.Source.RegisterId == target.RegisterId.GetRealRegisterId() &&
                                                                    x.Source.AddressWidth == addressWidthType);
                }
                else
                {
                    // 根据时序表里的旧继电器名称和旧TAGPLC里的旧继电器里原地址类型（寄存器POS）得到对应的 新继电器配置 (mapping中Source是旧继电器，Target是新继电器)
                    mappingItem = mappings.FirstOrDefault(x => x.Source.RegisterId == target.RegisterId.GetRealRegisterId() && x.Source.AddressWidth == oldreg.AddressWidth);
                }

                // A missing mapping is logged but does not stop the method. Adapters then go to
                // the local device, and plain addresses are left unchanged.
                if (mappingItem == null)
                {
                    _loggingService.WarnFormatted("No mapping information specified for register '{0}' of device '{1}'.(address: {2})", sourceDevice.DeviceId, sourceDevice.Id, sourceDevice.Name);
                }

                // ReSharper disable once SuspiciousTypeConversion.Global
                if (target is NewAddressToWriteableAddressAdapter adapter)
                {
                    // 修改后的地址变换到本机系统地址后
                    if (mappingItem == null || IsLocal(mappingItem.Target.Name))
                    {
                        ReplacePlcNewAddressToLocalAddress(project, adapter, mappingItem, oldMainAddress);
                    }
                    else
                    {
                        // 修改后的地址变换到其他设备地址后
                        var newPlc = targetDevice.GetConfiguration() as PLCConfig;
                        // Without a PLCConfig on the target, the adapter is left unchanged. This
                        // early return also skips UpdateNewAddressWidth.
                        if (newPlc == null)
                            return;

                        int targetStationNo;
                        // The station number comes from the matching device class's StationId. If
                        // the cast fails, the PLC's DefaultStationNo is used. Any device type
                        // other than these three throws NotSupportedException.
                        switch (targetDevice.DeviceType)
                        {
                            case DeviceType.COM:
                                targetStationNo = (targetDevice as ObservableSerialDevice)?.StationId ?? newPlc.DefaultStationNo;
                                break;
                            case DeviceType.EthernetPLC:
                                targetStationNo = (targetDevice as ObservableEthernetPlcDevice)?.StationId ?? newPlc.DefaultStationNo;
                                break;
                            case DeviceType.InternetPLC:
                                targetStationNo = (targetDevice as ObservableInternetPlcDevice)?.StationId ?? newPlc.DefaultStationNo;
                                break;
                            default:
                                throw new NotSupportedException("target device type error exception");
                        }

                        // Reached only with a non-null mappingItem, because a null item takes the
                        // local branch above.
                        ReplacePlcNewAddressToPlcNewAddress(adapter, targetDevice, oldreg, mappingItem, targetStationNo, oldMainAddress);
                    }

                    // After either branch, the adapter's length is recomputed for the width of the
                    // register it now points at.
                    UpdateNewAddressWidth(adapter.NewAddress);
                }
                else
                {
                    // Plain addresses without a mapping target are left untouched, unlike
                    // adapters, which are sent to the local device.
                    if (mappingItem?.Target == null)
                        return;

                    // 修改后的地址变换到本机系统地址后
                    if (mappingItem == null || IsLocal(mappingItem.Target.Name))
                    {
                        ReplacePlcAddressToLocalAddress(project, target, mappingItem, oldMainAddress);
                    }
                    else
                    {
                        // 修改后的地址变换到其他设备地址后
                        var newPlc = targetDevice.GetConfiguration() as PLCConfig;
                        if (newPlc == null)
                            return;

                        int targetStationNo;
                        switch (targetDevice.DeviceType)
                        {
                            case DeviceType.COM:
                                targetStationNo = (targetDevice as ObservableSerialDevice)?.StationId ?? newPlc.DefaultStationNo;
                                break;
                            case DeviceType.EthernetPLC:
                                targetStationNo = (targetDevice as ObservableEthernetPlcDevice)?.StationId ?? newPlc.DefaultStationNo;
                                break;
                            case DeviceType.InternetPLC:
                                targetStationNo = (targetDevice as ObservableInternetPlcDevice)?.StationId ?? newPlc.DefaultStationNo;
                                break;
                            default:
                                throw new NotSupportedException("target device type error exception");
                        }

                        // As with adapters, mappingItem and its Target are non-null here. This is
                        // guaranteed by the return above.
                        ReplacePlcAddressToPlcAddress(target, targetDevice, oldreg, mappingItem, targetStationNo, oldMainAddress);
                    }
                }
            }
        }

        /// <summary>
        /// 类型为Layer/Service/Configration数据的替换方法，将旧设备改成新设备的本机系统地址
        /// </summary>
        /// <param name="project">HMI工程</param>
        /// <param name="target">要替换的地址</param>
        /// <param name="mappingItem">新替换地址构造信息（根据界面）</param>
        /// <param name="oldMainAddress">旧地址首寄存器POS</param>
        private void ReplacePlcAddressToLocalAddress(IHmiProject project, IWritableAddress target, RegisterMappingItem mappingItem, uint oldMainAddress)
        {
            // Label addresses are left to ReplacePlcCoreNew's label branch and never reach a local
            // register here.
            if (target.IsLabelAddress)
                return;

            List<IRegister> services = project.Services.DeviceService.GetLocalDevice().GetConfiguration().Registers.ToList();
            // Both local register ids are looked up before target is changed, so a missing
            // register throws while the address is still intact.
            uint lbPos = services.First(t => t.Name.Equals("LB")).RegisterId.CombineRegisterId(AddressWidthType.Bit);
            uint lwPos = services.First(t => t.Name.Equals("LW")).RegisterId.CombineRegisterId(AddressWidthType.Word);

            target.DeviceId = project.Services.DeviceService.GetLocalDeviceId();
            // Word and byte-referenced addresses go to LW, and everything else goes to LB. LB
            // and LW must exist in the local device, because First throws if they are missing.
            target.RegisterId = (target.AddressType == AddressType.Word || target.UseByteReference) ? lwPos : lbPos;

            if (mappingItem != null)
            {
                // The address keeps its offset within the register. MainAddress 25 with old start
                // 20 and StartAddress 100 becomes 25 + 100 - 20 = 105. Without a mapping,
                // MainAddress stays as it is.
                target.MainAddress = target.MainAddress + (uint)mappingItem.StartAddress - oldMainAddress;
            }

            // 修改后的地址是本机系统地址没有站点
            target.UseStationReference = false;
            // The station address is reset to a fresh word address, so no old station binding
            // remains.
            target.SetStationAddress(AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress()));

            // 修改后的地址是本机系统地址没有间接地址
            target.NewSubAddressIndexType = NumberType.Constant;
        }

        /// <summary>
        /// 类型为PLC数据的替换方法，将旧设备改成新设备的本机系统地址
        /// </summary>
        /// <param name="project">HMI工程</param>
        /// <param name="adapter">要替换的地址（包装了<param name="target">）</param>
        /// <param name="mappingItem">新替换地址构造信息（根据界面）</param>
        /// <param name="oldMainAddress">旧地址首寄存器POS</param>
        private void ReplacePlcNewAddressToLocalAddress(IHmiProject project, [NotNull] NewAddressToWriteableAddressAdapter adapter, RegisterMappingItem mappingItem, uint oldMainAddress)
        {
            // Label adapters, and adapters whose Raw data is null, are left unchanged.
            if (adapter.IsLabelAddress)
                return;

            INewAddress newAddress = adapter.NewAddress;

            if (newAddress.Raw != null)
            {
                newAddress.Raw.DeviceId = project.Services.DeviceService.GetLocalDeviceId();
                if (mappingItem != null)
                {
                    newAddress.Raw.RegisterId = mappingItem.Target.GetCombinedRegisterId();
                    // Same offset shift as the plain local case. Without a mapping item, only the
                    // device id and the station and index settings change.
                    newAddress.Raw.MainAddress = newAddress.Raw.MainAddress + (uint)mappingItem.StartAddress - oldMainAddress;
                }

                // 修改后的地址是本机系统地址没有站点
                newAddress.Raw.UseStationAddress = false;

                // 修改后的地址是本机系统地址没有间接地址
                newAddress.Raw.NewSubAddressIndexType = NumberType.Constant;
            }
        }

        /// <summary>
        /// 类型为PLC数据的替换方法，将旧设备改成新设备的PLC相应地址
        /// </summary>
        /// <param name="adapter">要替换的地址（包装了<param name="target">）</param>
        /// <param name="oldreg">旧地址绑定的设备硬件寄存器信息</param>
        /// <param name="mappingItem">新替换地址构造信息（根据界面）</param>
        /// <param name="oldMainAddress">旧累加地址首寄存器POS</param>
        private void ReplacePlcNewAddressToPlcNewAddress([NotNull] NewAddressToWriteableAddressAdapter adapter, IDevice targetDevice, [CanBeNull] IRegister oldreg, RegisterMappingItem mappingItem, int stationNo, uint oldMainAddress)
        {
            // Callers always pass a non-null adapter, and mappingItem is dereferenced below
            // without a check.
            if (adapter == null)
                throw new ArgumentNullException(nameof(adapter));

            if (adapter.IsLabelAddress)
                return;

            INewAddress newAddress = adapter.NewAddress;

            if (newAddress.Raw != null)
            {
                // Flattening and offset shift combined. With SubAddrLen 4, MainAddress 10,
                // SubAddress 3, StartAddress 100 and oldMainAddress 0, the result is 10 * 16 + 3 +
                // 100 - 0 = 163. oldreg is null whenever ReplacePlcCoreNew fell back to register
                // infos, and in that case only the plain shift applies.
                if (oldreg != null && oldreg.HasSubAddr && !mappingItem.Target.HasSubAddr)
                {
                    newAddress.Raw.MainAddress = ((newAddress.Raw.MainAddress * (uint)(1 << (int)oldreg.SubAddrLen)) + newAddress.Raw.SubAddress + (uint)mappingItem.StartAddress) - oldMainAddress;
                }
                else
                {
                    // Only the offset shift applies: MainAddress 25, StartAddress 100 and old
                    // start 20 give 105.
                    newAddress.Raw.MainAddress = newAddress.Raw.MainAddress + (uint)mappingItem.StartAddress - oldMainAddress;
                }

                // 设备ID
                newAddress.Raw.DeviceId = targetDevice.Id;
                // 寄存器位置
                newAddress.Raw.RegisterId = mappingItem.Target.GetCombinedRegisterId();

                // 修改后的地址是间接站点地址（站点本身不是直接地址）
                if (!newAddress.Raw.UseStationAddress)
                    // 站点
                    newAddress.Raw.StationNo = stationNo;
            }
        }

        /// <summary>
        /// 类型为PLC数据的替换方法，将旧设备改成新设备的PLC相应地址
        /// </summary>
        /// <param name="target">要替换的地址</param>
        /// <param name="oldreg">旧地址绑定的设备硬件寄存器信息</param>
        /// <param name="mappingItem">新替换地址构造信息（根据界面）</param>
        /// <param name="oldMainAddress">旧累加地址首寄存器POS</param>
        private void ReplacePlcAddressToPlcAddress(IWritableAddress target, IDevice targetDevice, [CanBeNull] IRegister oldreg, RegisterMappingItem mappingItem, int stationNo, uint oldMainAddress)
        {
            if (target.IsLabelAddress)
                return;

            // Same arithmetic as the adapter variant. Here the register id is built from
            // Target.RegisterId and Target.AddressWidth, not from GetCombinedRegisterId.
            if (oldreg != null && oldreg.HasSubAddr && !mappingItem.Target.HasSubAddr)
            {
                target.MainAddress = ((target.MainAddress * (uint)(1 << (int)oldreg.SubAddrLen)) + target.SubAddress + (uint)mappingItem.StartAddress) - oldMainAddress;
            }
            else
            {
                // The shift is computed before DeviceId and RegisterId change, but it uses only
                // values captured by the caller, so the order of these assignments does not affect
                // the result.
                target.MainAddress = target.MainAddress + (uint)mappingItem.StartAddress - oldMainAddress;
            }

            // 设备
            target.DeviceId = targetDevice.Id;
            // 寄存器位置
            target.RegisterId = mappingItem.Target.RegisterId.CombineRegisterId(mappingItem.Target.AddressWidth);

            // 修改后的地址是间接站点地址（站点本身不是直接地址）
            if (!target.UseStationReference)
                target.StationNo = stationNo;
        }

        /// <summary>
        /// 更改目标对象的位宽为新设备对应地址的位宽
        /// </summary>
        /// <param name="newAddress">当前更改地址</param>
        /// <remarks>宽度由 <paramref name="newAddress"/> 的信息推算而得。</remarks>
        private void UpdateNewAddressWidth(INewAddress newAddress)
        {
            // Bit is the fallback width whenever nothing better can be determined.
            var newAddressWidthType = AddressWidthType.Bit;

            // For a label address, the width comes from the register of the address the label
            // points at, looked up in the current project's label service. An unknown label or a
            // missing project leaves the width at Bit.
            if (newAddress.IsLabelAddress && newAddress.AddressLabelId.HasValue)
            {
                var project = HmiServices.ProjectService.CurrentProject;

                if (project != null && project.Services.AddressLabelService.Labels.Contains(newAddress.AddressLabelId.Value))
                {
                    IAddress addr = project.Services.AddressLabelService.GetAddressLabelIdByLableId(newAddress.AddressLabelId.Value);
                    if (addr != null)
                        newAddressWidthType = addr.RegisterId.GetAddressWidthType();
                }
            }
            else
            {
                // Otherwise the width is read from Raw's register id. It falls back to Bit if Raw
                // or its RegisterId is null.
                newAddressWidthType = newAddress.Raw?.RegisterId?.AddressWidthType ?? AddressWidthType.Bit;
            }

            int widthRate = newAddressWidthType.GetWordCount();
            // Rounds up the occupied word count divided by the words per unit of the new width.
            // For example, 5 words at 2 words per unit give 3, and 4 words give 2.
            newAddress.SetAddressLength(newAddress.OccupiedWord % widthRate != 0 ? newAddress.OccupiedWord / widthRate + 1 : newAddress.OccupiedWord / widthRate);
        }

        /// <summary>
        /// 判断寄存器名称是否为本系统寄存器
        /// </summary>
        /// <param name="registerName"></param>
        /// <returns></returns>
        private bool IsLocal(string registerName)
        {
            // Ordinal, case-sensitive comparison against seven fixed names. A null name throws
            // NullReferenceException. Any other name, including a lowercase variant, counts as a
            // PLC register and takes the PLC branch.
            return registerName.Equals("LB") || registerName.Equals("SRB") || registerName.Equals("LW") ||
                   registerName.Equals("RW") || registerName.Equals("SRW") || registerName.Equals("SRBR") || registerName.Equals("SRWR");
        }
    }
}
