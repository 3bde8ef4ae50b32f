/*
 * Holds one printer's settings behind IPrinterConfiguration: identity, driver, port fields and
 * serial line parameters. Every setter is internal, so only code in the same assembly can fill an
 * instance. The empty constructor leaves strings null and numbers zero.
 */
using FenviDor.Hmi.Device.Configuration;
namespace FenviDor.HMIWizard.Configurations
{
    public class PrinterConfig : IPrinterConfiguration
    {
        public PrinterConfig()
        {
           
        }
        public int ID { get; internal set; }
        public string Name { get; internal set; }
        public string DriverVer { get; internal set; }
        public string Driver { get; internal set; }
        public string Char { get; internal set; }
        public string Parallel { get; internal set; }
        public int Serial { get; internal set; }
        public int USB { get; internal set; }
        public int Baud { get; internal set; }
        public string WorkMode { get; internal set; }
        public int DataBits { get; internal set; }
        public int StopBits { get; internal set; }
       public string Parity { get; internal set; }
    }
}
