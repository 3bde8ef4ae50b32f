/*
 * Rewrites the station number of every address that belongs to one device across an HMI project,
 * either to a fixed number or to a station-reference address. ReplaceCore opens a wait dialog and
 * walks window, address label, configuration, device, formula and macro addresses in that order.
 * Each address goes to ReplaceAddress, and every pass except the window pass saves its service
 * afterwards. ReplaceAddress decides for each address whether it changes and returns that result,
 * which the label pass uses to raise change notifications. The two public overloads pick the mode:
 * a null reference means a numeric station number, otherwise the reference is applied.
 */
using System;
using System.Linq;

using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Window;
using FenviDor.Services.Fs;

using IAddress = FenviDor.Hmi.Address.IAddress;
using IWritableAddress = FenviDor.Hmi.Address.IWritableAddress;
using IAddressLabel = FenviDor.Hmi.AddressLabel.IAddressLabel;
using NewAddressToWriteableAddressAdapter = FenviDor.Hmi.Models.Address.NewAddressToWriteableAddressAdapter;
namespace FenviDor.HMI.HMISetting.StationNoSyncing
{
    public class DefaultStationNoReplaceService : IStationNoReplaceService
    {
        private readonly IComponentAddressProviderFactory _factory;
        private readonly IStringParser _stringParser;
        /// <summary>
        /// Both dependencies are required, and a null for either throws ArgumentNullException
        /// before any field is set. The factory supplies address providers for window models, and
        /// the parser resolves the text handed to the window pass.
        /// </summary>
        public DefaultStationNoReplaceService([NotNull]IComponentAddressProviderFactory factory, [NotNull]IStringParser stringParser)
        {
            if (factory == null) throw new ArgumentNullException("factory");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            _factory = factory;
            _stringParser = stringParser;
        }

        /// <summary>
        /// Reference mode: ReplaceAddress ignores the 0 passed on whenever the reference is
        /// non-null. If the reference is null, the call falls into numeric mode and every matching
        /// address gets station number 0.
        /// </summary>
        public void Replace(Hmi.Project.IHmiProject project, Guid deviceId, IAddress newStationNoReference)
        {
            if (project == null) throw new ArgumentNullException("project");
            ReplaceCore(project, deviceId, 0, newStationNoReference);
        }

        /// <summary>
        /// Numeric mode: passing a null reference makes ReplaceAddress write newStationNo into the
        /// device's addresses.
        /// </summary>
        public void Replace(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo)
        {
            if (project == null) throw new ArgumentNullException("project");
            ReplaceCore(project, deviceId, newStationNo, null);
        }

        /// <summary>
        /// Both overloads share this method, and the wait dialog is disposed when the using block
        /// ends, including when a pass throws. In this call order the passes give CreateSubTask the
        /// values 0.2, 0.4, 0.6, 0.7, 0.9 and 1, so reordering the calls would put those values out
        /// of sequence.
        /// </summary>
        private void ReplaceCore(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference)
        {
            using (var progressMonitor = Services.Fs.AsynchronousWaitDialog.ShowWaitDialog("正在同步站号...", false, false))
            {
                ReplaceWindows(project, deviceId, newStationNo, newStationNoReference, progressMonitor);
                ReplaceAddressLabel(project, deviceId, newStationNo, newStationNoReference, progressMonitor);
                ReplaceConfiguration(project, deviceId, newStationNo, newStationNoReference, progressMonitor);
                ReplaceDevice(project, deviceId, newStationNo, newStationNoReference, progressMonitor);
                ReplaceFormula(project, deviceId, newStationNo, newStationNoReference, progressMonitor);
                ReplaceMacro(project, deviceId, newStationNo, newStationNoReference, progressMonitor);
            }
        }

        private static void ReplaceDevice(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference, IProgressMonitor progressMonitor)
        {
            var deviceService = project.Services.DeviceService;
            // The count below enumerates GetAddresses once, and the loop enumerates it again.
            // Progress is i over count, so 4 addresses report 0.25, 0.5, 0.75 and 1. With no
            // addresses the loop never runs and the division is never reached.
            progressMonitor.CreateSubTask(0.7);
            var i = 1;
            var count = deviceService.GetAddresses().ToList().Count;
            foreach (var address in deviceService.GetAddresses())
            {
                ReplaceAddress(deviceId, newStationNo, newStationNoReference, address);
                progressMonitor.Progress = i / (double)count;
                i++;
            }
            // Saved once after the whole loop, whether or not any address changed.
            deviceService.Save();
        }

        private static void ReplaceConfiguration(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference, IProgressMonitor progressMonitor)
        {
            var configurationService = project.Services.ConfigurationService;
            progressMonitor.CreateSubTask(0.6);
            var i = 1;
            var count = configurationService.GetAddresses().ToList().Count;
            foreach (var address in configurationService.GetAddresses())
            {
                ReplaceAddress(deviceId, newStationNo, newStationNoReference, address);
                progressMonitor.Progress = i / (double)count;
                i++;
            }
            // After saving, and only in numeric mode, the alert-and-event helper below also
            // receives the new number for this device. In reference mode it is not called.
            configurationService.Save();
			///更新历史报警与事件配置，冲站号
			if (newStationNoReference == null)
				Hmi.Models.Configurations.AlertAndEvent.AlertAndEventItemModelHelper.UpdateStationNo(newStationNo,deviceId);

        }

        private static void ReplaceAddressLabel(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference, IProgressMonitor progressMonitor)
        {
            var addressLabelService = project.Services.AddressLabelService;
            progressMonitor.CreateSubTask(0.4);
            var i = 1;
            // Unlike the other passes, progress is set before the address is handled. The label is
            // reported through NotifyLabelChanged only when ReplaceAddress returns true, that is,
            // when the address actually changed.
            var count = addressLabelService.Labels.Count;
            foreach (var address in addressLabelService.Labels)
            {
                progressMonitor.Progress = i / (double)count;
                if (ReplaceAddress(deviceId, newStationNo, newStationNoReference, address.Address))
                {
                    addressLabelService.NotifyLabelChanged(address.Id);
                }
                i++;
            }
            addressLabelService.Save();
        }

        private static void ReplaceFormula(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference, IProgressMonitor progressMonitor)
        {
            var formulaService = project.Services.FormulaService;
            // Same loop as the device pass; the progress arithmetic works the same way.
            progressMonitor.CreateSubTask(0.9);
            var i = 1;
            var count = formulaService.GetAddresses().ToList().Count;
            foreach (var address in formulaService.GetAddresses())
            {
                ReplaceAddress(deviceId, newStationNo, newStationNoReference, address);
                progressMonitor.Progress = i / (double)count;
                i++;
            }
            formulaService.Save();
        }

        private static void ReplaceMacro(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference, IProgressMonitor progressMonitor)
        {
            var macroService = project.Services.MacroService;
            // Last pass, with sub-task value 1; the macro addresses are saved when the loop ends.
            progressMonitor.CreateSubTask(1);
            var i = 1;
            var count = macroService.GetAddresses().ToList().Count;
            foreach (var address in macroService.GetAddresses())
            {
                ReplaceAddress(deviceId, newStationNo, newStationNoReference, address);
                progressMonitor.Progress = i / (double)count;
                i++;
            }
            macroService.Save();
        }

        private void ReplaceWindows(Hmi.Project.IHmiProject project, Guid deviceId, int newStationNo, IAddress newStationNoReference, IProgressMonitor progressMonitor)
        {
            // The parser resolves the resource key, and the resulting text is passed to
            // OperateAllWindows together with the per-window callback.
            var loading = _stringParser.Parse("${res:StationNoReplacementAction}");
            progressMonitor.CreateSubTask(0.2);
            project.Services.WindowService.OperateAllWindows(model =>
            {
                // The factory builds a fresh address provider for each window model. No Save call
                // follows this pass.
                foreach (var address in _factory.Create(model).GetAddresses())
                {
                    ReplaceAddress(deviceId, newStationNo, newStationNoReference, address);
                }
            }, loading);
        }

        /// <summary>
        /// Returns true only when the address was modified. It returns false for null, label,
        /// other-device and mode-mismatched addresses. In numeric mode, addresses that already use
        /// a station reference are left alone; otherwise the number is written and the station
        /// address cleared. In reference mode, only addresses that already use a reference receive
        /// the new one, so a fixed-number address never becomes referenced.
        /// </summary>
        private static bool ReplaceAddress(Guid deviceId, int newStationNo, IAddress newStationNoReference, IWritableAddress address)
        {
            // Adapted addresses are checked through the wrapped NewAddress and its Raw data. The
            // reference-mode test at the end of this branch reads the adapter's own
            // UseStationReference instead.
            if (address is NewAddressToWriteableAddressAdapter)
	        {
		        var newAddress = (address as NewAddressToWriteableAddressAdapter).NewAddress;
                if (newAddress.IsLabelAddress) return false;
		        if (newAddress.Raw.DeviceId == deviceId)
		        {
			        if (newStationNoReference == null)
			        {
				        // The skip test here reads Raw.UseStationAddress. When it is false, the
				        // number goes into Raw.StationNo and the adapter's station address is
				        // cleared.
				        if(newAddress.Raw.UseStationAddress) return false;

				        newAddress.Raw.UseStationAddress = false;
				        newAddress.Raw.StationNo = newStationNo;

				        address.SetStationAddress(null);
				        return true;
			        }
			        if (!address.UseStationReference) return false;

			        address.UseStationReference = true;
			        address.SetStationAddress(newStationNoReference);
			        return true;
		        }
		        return false;
	        }
            // Plain writable addresses: a null entry is skipped before any member is accessed.
            if (address == null) return false;
            if (address.IsLabelAddress) return false;
            if (address.DeviceId == deviceId)
            {
                if (newStationNoReference == null)
                {
                    if (address.UseStationReference) return false;

                    address.UseStationReference = false;
                    address.StationNo = newStationNo;

                    address.SetStationAddress(null);
                    return true;
                }
                else
                {
                    if (!address.UseStationReference) return false;

                    address.UseStationReference = true;
                    address.SetStationAddress(newStationNoReference);
                    return true;
                }
            }
            return false;
        }
    }
}
