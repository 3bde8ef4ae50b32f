/*
 * Holds printer settings and converts them to and from a PrinterInfoDto record. Load rejects a
 * null record and calls LoadCore. For records older than version 1, LoadCore fills several fields
 * in the record from the default printer configuration, then copies the fields into the model.
 * Save writes the same fields back and stamps version 1, so a record saved here is not given
 * defaults again.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMIWizard;
using Torvoto.Infrastructure;
using System.Xml.Serialization;

namespace FenviDor.Hmi.Models.Device
{
    /// <summary>
    /// 表示打印机的实体
    /// </summary>
    [Serializable]
    public class PrinterModel : ModelBaseModel
    {
        #region 属性

        /// <summary>
        /// 获取或设置 IsUsePrint
        /// </summary>
        public bool IsUsePrint { get; set; }

        /// <summary>
        ///  获取或设置 PrinterType。
        /// </summary>
        public PrinterTypeDto PrinterType { get; set; }

        /// <summary>
        ///  获取或设置 PrinterNo。
        /// </summary>
        public int PrinterNo { get; set; }

        /// <summary>
        ///  获取或设置 UsBPrinterNo
        /// </summary>
        public int UsBPrinterNo { get; set; }

        /// <summary>
        ///  获取或设置 Tongxun
        /// </summary>
        public string Tongxun { get; set; }
        /// <summary>
        ///  Bote
        /// </summary>
        public int Bote { get; set; }

        /// <summary>
        ///  jiou
        /// </summary>
        public ParityTypeDto jiou { get; set; }

        /// <summary>
        /// Data
        /// </summary>
        public int Data { get; set; }

        /// <summary>
        /// Stop。
        /// </summary>
        public int Stop { get; set; }

        /// <summary>
        /// Parity
        /// </summary>
        public string Parity { get; set; }

        /// <summary>
        /// IsChar
        /// </summary>
        public string IsChar { get; set; }

        /// <summary>
        /// Driver
        /// </summary>
        public string Driver { get; set; }

        /// <summary>
        /// WorkMode
        /// </summary>
        public string WorkMode { get; set; }

        /// <summary>
        /// 获取或设置 Version。
        /// </summary>
        public int Version { get; set; }
 
        /// <summary>
        /// Printer name; for pre-version-1 records it is taken from the default configuration entry
        /// during load.
        /// </summary>
        public string Name{get;set;}

        #endregion

        #region Load,Save


        /// <summary>
        /// 加载打印机的数据。
        /// </summary>
        /// <param name="printerInfoDto">打印机Dto。</param>
        /// <returns>打印机模型</returns>
        [NotNull]
        public static PrinterModel Load(PrinterInfoDto printerInfoDto) {
            if (printerInfoDto == null) {
                throw new ArgumentNullException("printerInfoDto");
            }
            var model = new PrinterModel();
            model.LoadCore(printerInfoDto);
            return model;
        }

        private void LoadCore(PrinterInfoDto printerInfoDto) {
            // Old records take Parity, IsChar, Driver, WorkMode and Name from the printer
            // configuration entry whose Serial is 1, resolved through the IoC container, and get
            // PrinterNo 0. Other fields such as Bote, Data and Stop are kept from the record.
            // First throws InvalidOperationException when no entry has Serial 1, so the
            // configuration service must be registered and must provide that entry.
            if (printerInfoDto.Version < 1) {
                var defaultConfiguration = IoC.Resolve<IDeviceConfigurationService>().GetPrinterConfiguration().First(t=>t.Serial == 1);
                printerInfoDto.PrinterNo = 0;
                printerInfoDto.Parity = defaultConfiguration.Parity;
                printerInfoDto.IsChar = defaultConfiguration.Char;
                printerInfoDto.Driver = defaultConfiguration.Driver;
                printerInfoDto.WorkMode = defaultConfiguration.WorkMode;
                printerInfoDto.Name = defaultConfiguration.Name;
            }
            // The copy reads the possibly patched record, so the defaults from the step above
            // reach the model as well as staying on the caller's record.
            IsUsePrint = printerInfoDto.IsUsePrint;
            PrinterType = printerInfoDto.PrinterType;
            PrinterNo = printerInfoDto.PrinterNo;
            UsBPrinterNo = printerInfoDto.UsBPrinterNo;
            Tongxun = printerInfoDto.Tongxun;
            Bote = printerInfoDto.Bote;
            jiou = printerInfoDto.jiou;
            Data = printerInfoDto.Data;
            Stop = printerInfoDto.Stop;
            // IsChar is upgraded onto the record and copied into the model like the other fields.
            IsChar = printerInfoDto.IsChar;
            Parity = printerInfoDto.Parity;
            Driver = printerInfoDto.Driver;
            WorkMode = printerInfoDto.WorkMode;
            Name = printerInfoDto.Name;
        }

        /// <summary>
        /// 保存打印机的数据
        /// </summary>
        /// <param name="printerInfoDto">打印机Dto。</param>
        public void Save(PrinterInfoDto printerInfoDto) {
            if (printerInfoDto == null) {
                throw new ArgumentNullException("printerInfoDto");
            }
            // The field mapping is the reverse of LoadCore, one to one and with no conversions.
            printerInfoDto.IsUsePrint = IsUsePrint;
            printerInfoDto.PrinterType = PrinterType;
            printerInfoDto.PrinterNo = PrinterNo;
            printerInfoDto.UsBPrinterNo = UsBPrinterNo;
            printerInfoDto.Tongxun = Tongxun;
            printerInfoDto.Bote = Bote;
            printerInfoDto.jiou = jiou;
            printerInfoDto.Data = Data;
            printerInfoDto.Stop = Stop;
            printerInfoDto.Parity = Parity;
            printerInfoDto.IsChar = IsChar;
            printerInfoDto.Driver = Driver;
            printerInfoDto.WorkMode = WorkMode;
            printerInfoDto.Name = Name;
            // Stamping version 1 keeps LoadCore from replacing Parity, IsChar, Driver, WorkMode
            // and Name with defaults on the next load.
            printerInfoDto.Version = 1;  
        }

        #endregion
    }
}
