/*
 * Backs the printer settings screen for one PrinterInfo model. It offers fixed lists of baud
 * rates, data bits, stop bits and communication types, the fetched parity types, the project's
 * ports and the serial printer names. SetDefault copies the chosen printer's stored line settings
 * into the model. Locate finishes at once, so nothing on this screen is a locating target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.View;

namespace FenviDor.HMI.HMISetting
{
    public class PrinterSettingViewModel : ScreenBase<PrinterInfo>
    {
        public PrinterSettingViewModel(PrinterInfo model)
        {
            ParityTypes = ParityTypeCollection.Fetch();
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.Printer}");
            Model = model;
            // Defaults to the first project port when none is set; with no ports the port
            // stays unset.
            if (string.IsNullOrEmpty(Model.Tongxun))
            {
                Model.Tongxun = ComPorts.FirstOrDefault()?.DeviceName;
            }
        }

        /// <summary>
        /// Names of printer configs whose Serial value is 1, filtered again on each read.
        /// </summary>
        public IEnumerable<string> MicroPrinters => Model.PrinterConfigs.Where(t => t.Serial == 1).Select(t => t.Name);

        public ParityTypeCollection ParityTypes { get; set; }

        public List<int> BaudNames => new List<int> { 110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 56000, 57600, 115200, 187500 };

        public List<int> DataBitNames => new List<int> { 7, 8 };

        public List<int> StopBitNames => new List<int> { 1, 2 };

        public IEnumerable<string> CommunicationTypes => new List<string> { "RS232", "RS485-2", "RS485-4" };

        /// <summary>
        /// Read from the current project on each access.
        /// </summary>
        public IEnumerable<PortConfig> ComPorts => FsProjectService.CurrentProject.HMIInfo.HMIConfig.Ports;

        public void SetDefault()
        {
            // Needs a config whose name equals Model.Name; First throws if none does. Parity is
            // stored as text: "None", "Odd" and "Even" map to the enum, and any other text leaves
            // Model.jiou unchanged.
            PrinterConfig config = Model.PrinterConfigs.First(t => t.Name == Model.Name);
            Model.Bote = config.Baud;
            Model.Stop = config.StopBits;
            Model.WorkMode = config.WorkMode;
            Model.Data = config.DataBits;
            switch (config.Parity)
            {
                case "None":
                    Model.jiou = ParityType.None;
                    break;
                case "Odd":
                    Model.jiou = ParityType.Odd;
                    break;
                case "Even":
                    Model.jiou = ParityType.Even;
                    break;
            }
        }

        protected override object CreateView()
        {
            return new PrinterSettingView();
        }

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return TaskExtensions.FromResult();
        }
    }
}
