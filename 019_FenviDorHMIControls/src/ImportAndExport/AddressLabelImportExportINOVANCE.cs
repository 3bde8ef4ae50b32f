/*
 * Turns a CSV tag export into address labels bound to one PLC device in the current project.
 * Import shows the file dialog and parses in one call; ImportNew only picks and checks a path,
 * which is then handed to LoadFromData for the same parse. Both parse paths skip the header row,
 * split column 5 into register name and number, resolve the register on the device configuration,
 * and convert the number, decimal first with HexaToDecimal as the hex fallback. Each finished DTO
 * is wrapped with AddressLabelModel.Load. Any exception while parsing aborts the whole import: a
 * localized message is shown and null is returned instead of a partial list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Microsoft.Win32;

namespace FenviDor.HMI.Controls.ImportAndExport
{
    /// <summary>
    /// Holds no fields; every call re-reads the current project and device, so results follow
    /// whatever project is open at call time.
    /// </summary>
    internal class AddressLabelImportExportINOVANCE : IAddressLibImportExport
    {
        #region IAddressLibImportExport 成员

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="addressLabels"></param>
        public void Export(
            IEnumerable<FenviDor.Models.HMI.AddressLabelInfo> addressLabels)
        {
        }


        /// <summary>
        /// 导入
        /// </summary>
        /// <returns>返回添加的变量</returns>
        public IEnumerable<IAddressLabel> Import(IEnumerable<FenviDor.Models.HMI.AddressLabelInfo> source,
            Guid? deviceId = null,bool IsMqttLabel=false)
        {
            // The dialog, device lookup and parse all sit in one try, so a bad row, a missing
            // device or a failed read all end the same way, in the catch below.
            try
            {

                List<IAddressLabel> sauce = new List<IAddressLabel>();
                //加载文件
                OpenFileDialog dialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
                // Cancel, an empty name and a file deleted after selection all return null before
                // any device lookup or wait dialog, and no message is shown, unlike the failure
                // path.
                if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
                {
                    return null;
                }

                // If no project is open, no device has this Id or deviceId is null, deviceConfig
                // is null; plcConfiguration is also null when the configuration is not an
                // IPlcConfiguration. Neither is checked here: the first data row then throws and
                // lands in the catch, while a header-only file returns an empty list.
                var deviceConfig = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.Devices
                    .FirstOrDefault(t => t.Id == deviceId)?.GetConfiguration();
                IPlcConfiguration plcConfiguration = deviceConfig as IPlcConfiguration;
                // The wait dialog and its one sub-task are disposed by the using blocks, including
                // when the return inside them or an exception leaves early.
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:AddressParsing_Inovance_wait}"), false, false))
                {
                    using (var workMonitor = monitor.CreateSubTask(1))
                    {


                        // Each row comes back as a string array; row 0 is treated as the header
                        // and skipped by starting i at 1. Rows need at least 12 fields, since
                        // column 11 is read, or indexing throws.
                        List<string[]> dataDt = CodesysTagParser.TextFieldParserTag(dialog.FileName);
                        List<VariableTagNode> tempList = new List<VariableTagNode>();
                        int subTotal = dataDt.Count;
                        for (int i = 1; i < dataDt.Count; i++)
                        {
                            string name = dataDt[i][0];
                            // Lower-casing makes the data type match below case-insensitive, so
                            // Bool and BOOL both map to Bit.
                            string dataType = dataDt[i][2].ToLower();
                            string addr = dataDt[i][5];
                            // Column 5 holds register name and number separated by a space, e.g.
                            // "D 100" gives addRessType "D" and mainAdress "100". A value with no
                            // space throws at index 1, and a double space yields an empty number
                            // part because Split keeps empty entries.
                            string addRessType = addr.Split(' ')[0];
                            string mainAdress = addr.Split(' ')[1];
                            string note = dataDt[i][11];
                            var node = new AddressLabelInfoDto()
                            {
                                Id = Guid.NewGuid(),
                                Name = name,
                                Description = note
                            };
                            

                           

                            // Every row gets fresh Guids for the label, its address and
                            // AddressLabelId; nothing here matches a row against labels already
                            // present, so importing the same file twice produces distinct ids.
                            node.AddressInfo = new AddressInfoDto();
                            node.AddressInfo.Id = Guid.NewGuid();
                            // A 16- or 32-bit register gives a word address either way (the width is
                            // the register's). A register name missing from the device throws here.
                            switch (plcConfiguration.Registers
                                .FirstOrDefault(x => x.Name == addRessType)
                                .AddressWidth)
                            {
                                case AddressWidthType.DWord:
                                    node.AddressInfo.AddressType = AddressTypeDto.Word;
                                    break;
                                case AddressWidthType.Word:
                                    node.AddressInfo.AddressType = AddressTypeDto.Word;
                                    break;
                                default:
                                    node.AddressInfo.AddressType = AddressTypeDto.Word;
                                    break;
                            }
                            node.AddressInfo.IsLabelAddress = true;
                            node.AddressInfo.AddressLabelId = Guid.NewGuid();
                            // Reading .Value throws when deviceId is null; that exception is also
                            // caught by the outer handler.
                            node.AddressInfo.DeviceId = deviceId.Value;
                            try
                            {
                                // Decimal is tried first, so a number made only of digits is
                                // always decimal: "10" gives 10, never 16. Only when that parse
                                // throws, e.g. for "1A" or an empty part, does the hex fallback
                                // run, giving 26 for "1A" and 0 for an empty string.
                                node.AddressInfo.MainAddress = Convert.ToUInt32(mainAdress);
                            }
                            catch (Exception)
                            {
                                int hei = HexaToDecimal(mainAdress);
                                node.AddressInfo.MainAddress = Convert.ToUInt32(hei);
                            }
                            // Types outside these four, for example string or double, leave
                            // DataType as the new AddressInfoDto set it; the row is still
                            // imported.
                            switch (dataType)
                            {
                                case "bool":
                                    node.AddressInfo.DataType = DataTypeDto.Bit;
                                    break;
                                case "int16":
                                    node.AddressInfo.DataType = DataTypeDto.Int16;
                                    break;
                                case "int32":
                                    node.AddressInfo.DataType = DataTypeDto.Int32;
                                    break;
                                case "float":
                                    node.AddressInfo.DataType = DataTypeDto.Single;
                                    break;
                                default:
                                    break;
                            }
                            // AddressLabelModel.Load wraps the finished DTO as the IAddressLabel
                            // that callers receive.
                            var newAdds = AddressLabelModel.Load(node);
                            sauce.Add(newAdds);
                            // Progress is i over the full row count including the header, so it
                            // climbs to (n-1)/n and does not reach 1: with 11 rows the last value
                            // is 10/11.
                            workMonitor.Progress = i / (double)subTotal;
                        }
                        return sauce;
                    }
                }
            }
            catch (Exception)
            {
                // Only here is the user told about a failure; callers see null both for this case
                // and for a cancelled dialog, and any rows already built are discarded.
                MessageService.ShowMessage(StringParser.Parse("${res:AddressParsing_Inovance_wait_import_valid}"), null);
                return null;
            }
        }
        /// <summary>
        /// 标准16进制字符串转10进制
        /// </summary>
        /// <param name="HexaDecimalString">标准16进制字符串</param>
        /// <returns>返回10进制数</returns>
        public static int HexaToDecimal(string HexaDecimalString)
        {
            // Decimal accumulates the result and base16 holds the place value of the current
            // digit: 1, 16, 256 and so on.
            int Decimal = 0, base16 = 1;
            // Walking from the last character lets the place value start at 1; for "2F" that is
            // 15*1, then 2*16, giving 47. An empty string never enters the loop and yields 0.
            for (int i = HexaDecimalString.Length - 1; i >= 0; i--)
            {
                // A non-hex character throws a FormatException, and no
                // check is made for int overflow past eight digits.
                int digit = HexaToDecimal(HexaDecimalString[i]);
                if (digit < 0)
                {
                    throw new FormatException();
                }
                Decimal += digit * base16;
                base16 = base16 * 16;
            }
            return Decimal;
        }
        /// <summary>
        /// Maps one hex digit to 0..15, accepting upper and lower case letters; -1 marks any other
        /// character so the string overload can throw.
        /// </summary>
        private static int HexaToDecimal(char c)
        {
            switch (c)
            {
                case '0':
                    return 0;
                case '1':
                    return 1;
                case '2':
                    return 2;
                case '3':
                    return 3;
                case '4':
                    return 4;
                case '5':
                    return 5;
                case '6':
                    return 6;
                case '7':
                    return 7;
                case '8':
                    return 8;
                case '9':
                    return 9;
                case 'A':
                case 'a':
                    return 10;
                case 'B':
                case 'b':
                    return 11;
                case 'C':
                case 'c':
                    return 12;
                case 'D':
                case 'd':
                    return 13;
                case 'E':
                case 'e':
                    return 14;
                case 'F':
                case 'f':
                    return 15;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// 从本地文件加载选择的文件返回数据源
        /// </summary>
        /// <param name="fileName">选择的文件</param>
        /// <param name="deviceId">设备Id</param>
        private IEnumerable<IAddressLabel> LoadFromFile(string fileName, IEnumerable<AddressLabelInfo> source,
            Guid? deviceId)
        {
            List<string> logError = new List<string>();
            List<IAddressLabel> sauce = new List<IAddressLabel>();

           

            return null;
        }

        public FenviDor.Models.HMI.AddressLabelsWithRTUInfo ImportWithRTU(
            IEnumerable<FenviDor.Models.HMI.AddressLabelInfo> source, Guid? deviceId = null)
        {
            return null;
        }

        private IEnumerable<IAddressLabel> LoadInovanceFromFile(string fileName, IEnumerable<AddressLabelInfo> source,
            Guid? deviceId)
        {
            List<string> logError = new List<string>();
            List<IAddressLabel> sauce = new List<IAddressLabel>();
            sauce.AddRange(source);
            var device = HmiServices.ProjectService.CurrentProject?.Services;

            List<string[]> dataDt = CodesysTagParser.TextFieldParserTag(fileName);
            List<VariableTagNode> tempList = new List<VariableTagNode>();
            for (int i = 1; i < dataDt.Count; i++)
            {
                string name = dataDt[i][0];
                string dataType = dataDt[i][2];
                string addr = dataDt[i][5];
                string addRessType = addr.Split(' ')[0];
                string mainAdress = addr.Split(' ')[1];
                string note = dataDt[i][11];
                var node = new AddressLabelInfoDto()
                {
                    Id = Guid.NewGuid(),
                    Name = name,
                    Description = note
                };
                var label = AddressLabelModel.Load(new AddressLabelInfoDto());
                label.AddressInfo = FenviDor.Hmi.Models.Address.AddressModel.Load(new AddressInfoDto());
            }

            return sauce;
        }
        #region 选择点表csv文件返回文件路径
        /// <summary>
        /// First half of a two-step import: it applies the same dialog checks as Import but returns
        /// the chosen path, or null on cancel, and leaves parsing to LoadFromData.
        /// </summary>
        public string ImportNew(IEnumerable<FenviDor.Models.HMI.AddressLabelInfo> source, Guid? deviceId = null,bool IsMqttLabel=false)
        {
            List<IAddressLabel> logError = new List<IAddressLabel>();
            //加载文件
            OpenFileDialog dialog = FileDialogHelper.OpenFileDialog("*.csv", "csv files|*.csv");
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName) || !File.Exists(dialog.FileName))
            {
                return null;
            }
            return dialog.FileName;
        }
        #endregion

        /// <summary>
        /// 导入
        /// </summary>
        /// <returns>返回添加的变量</returns>
        public IEnumerable<IAddressLabel> LoadFromData(string fileName, IEnumerable<FenviDor.Models.HMI.AddressLabelInfo> source, bool IsMqttLabel = false,Guid? deviceId = null)
        {
            // Parses an already chosen file with the same row rules as Import; the path is not
            // checked for existence here, so any read failure is handled by the catch below.
            List<IAddressLabel> sauce = new List<IAddressLabel>();
            try
            {
                // deviceId is the last parameter and defaults to null; a caller that omits it gets
                // the null-device path, where a header-only file returns an empty list and any
                // data row fails.
                var deviceConfig = HmiServices.ProjectService.CurrentProject?.Services.DeviceService.Devices
                    .FirstOrDefault(t => t.Id == deviceId)?.GetConfiguration();
                IPlcConfiguration plcConfiguration = deviceConfig as IPlcConfiguration;
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:AddressParsing_Inovance_wait}"), false, false))
                {
                    using (var workMonitor = monitor.CreateSubTask(1))
                    {
                        List<string[]> dataDt = CodesysTagParser.TextFieldParserTag(fileName);
                        List<VariableTagNode> tempList = new List<VariableTagNode>();
                        int subTotal = dataDt.Count;
                        for (int i = 1; i < dataDt.Count; i++)
                        {
                            string name = dataDt[i][0];
                            string dataType = dataDt[i][2].ToLower();
                            string addr = dataDt[i][5];
                            string addRessType = addr.Split(' ')[0];
                            string mainAdress = addr.Split(' ')[1];
                            string note = dataDt[i][11];

                            var node = new AddressLabelInfoDto()
                            {
                                Id = Guid.NewGuid(),
                                Name = name,
                                Description = note
                            };

                            node.AddressInfo = new AddressInfoDto();
                            node.AddressInfo.Id = Guid.NewGuid();
                            switch (plcConfiguration.Registers
                                .FirstOrDefault(x => x.Name == addRessType)
                                .AddressWidth)
                            {
                                case AddressWidthType.DWord:
                                    node.AddressInfo.AddressType = AddressTypeDto.Word;
                                    break;
                                case AddressWidthType.Word:
                                    node.AddressInfo.AddressType = AddressTypeDto.Word;
                                    break;
                                default:
                                    node.AddressInfo.AddressType = AddressTypeDto.Word;
                                    break;
                            }
                            node.AddressInfo.IsLabelAddress = true;
                            node.AddressInfo.AddressLabelId = Guid.NewGuid();
                            node.AddressInfo.DeviceId = deviceId.Value;
                            try
                            {
                                // Same decimal-then-hex order as Import; a "-5" part fails both,
                                // since the minus sign is not a hex digit, and the FormatException
                                // thrown inside this catch aborts the import.
                                node.AddressInfo.MainAddress = Convert.ToUInt32(mainAdress);
                            }
                            catch (Exception)
                            {
                                int hei = HexaToDecimal(mainAdress);
                                node.AddressInfo.MainAddress = Convert.ToUInt32(hei);
                            }
                            switch (dataType)
                            {
                                case "bool":
                                    node.AddressInfo.DataType = DataTypeDto.Bit;
                                    break;
                                case "int16":
                                    node.AddressInfo.DataType = DataTypeDto.Int16;
                                    break;
                                case "int32":
                                    node.AddressInfo.DataType = DataTypeDto.Int32;
                                    break;
                                case "float":
                                    node.AddressInfo.DataType = DataTypeDto.Single;
                                    break;
                                default:
                                    break;
                            }

                            var newAdds = AddressLabelModel.Load(node);
                            sauce.Add(newAdds);
                            workMonitor.Progress = i / (double)subTotal;
                        }
                        // The list holds one label per data row in file order, with no
                        // de-duplication by name, so repeated names in the file give repeated
                        // labels.
                        return sauce;
                    }
                }
            }
            catch (Exception)
            {
                MessageService.ShowMessage(StringParser.Parse("${res:AddressParsing_Inovance_wait_import_valid}"), null);
                // Returns null rather than the labels parsed so far.
                return null;
            }
        }
        #endregion
    }
}
