/*
 * Presents a printer as an IDevice whose configuration is looked up on each call rather than
 * stored. TryGetConfiguration searches the printer configurations from the injected service for
 * the one whose ID equals this printer's number. GetConfiguration wraps that lookup and turns a
 * missing match into an exception that names the printer.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;
using System;
using System.Linq;

namespace FenviDor.HMI.HMISetting
{
    public class PrinterDevice : IDevice
    {
        /// <summary>
        /// Static, so every PrinterDevice instance reports the same Id regardless of which printer
        /// it wraps.
        /// </summary>
        private static readonly Guid _id = new Guid("FF155EC7-80DB-46E7-AC96-C3E527190639");
        private readonly PrinterInfo _printerInfo;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public Guid Id => _id;

        public DeviceType DeviceType => DeviceType.Printer;

        public IDeviceConfiguration TryGetConfiguration()
        {
            // Yields null when no configuration matches; if several share the ID, the first one
            // returned by the service wins.
            return _deviceConfigurationService.GetPrinterConfiguration().FirstOrDefault(t => _printerInfo.PrinterNo == t.ID);
        }

        public IDeviceConfiguration GetConfiguration()
        {
            var cfg = TryGetConfiguration();
            if (cfg == null)
            {
                throw new DeviceConfigurationMissingException($"Can not find printer: {_printerInfo.Name}");
            }

            return cfg;
        }

        public PrinterDevice([NotNull] PrinterInfo printerInfo, [NotNull] IDeviceConfigurationService deviceConfigurationService)
        {
            // Both arguments are required because every configuration lookup reads the printer
            // number and queries the service.
            if (printerInfo == null) throw new ArgumentNullException(nameof(printerInfo));
            if (deviceConfigurationService == null) throw new ArgumentNullException(nameof(deviceConfigurationService));
            _printerInfo = printerInfo;
            _deviceConfigurationService = deviceConfigurationService;
        }
    }
}
