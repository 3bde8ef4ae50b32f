/*
 * Imports one MQTT connection and its data point configurations from a JSON file the user picks,
 * and writes them into the project's MQTT tables through IotMqttDAL. The method parses the file
 * into an MqttInfoExport, validates and trims the connection fields, and then overwrites, updates
 * or adds the connection row. It links a time format and a monitor point to that row, imports
 * certificate files, and stores each data configuration with its publish or subscribe rows and
 * their usage rows. Monitor point and time format references in the file are matched against the
 * project's current lists, first by id and then by name, and fall back to a cleared or system
 * value when neither matches. On success the view model reloads its model, restores the connection
 * that was shown before, and clears the IsEnableSetConn flag on every other saved connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition;
using FenviDor.Hmi.ImportExport;
using System.Data;
using System.Windows.Controls;

using FenviDor.Hmi;
using System.IO;
using Microsoft.Win32;

using Fs = FenviDor.Services.Fs;
using Address = FenviDor.Hmi.Address;
using Infrastructure = Torvoto.Infrastructure;
using FenviDor.Components.Common;


using FenviDor.Project;
using FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig;
using Newtonsoft.Json;
using FenviDor.IotMqtt;
using FenviDor.IotMqtt.DataConfigDto;
using FenviDor.IotMqtt.ConnectionConfigDto;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.DAL;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.IOT.MQTT.MqttLibrary;
using Reversible;
using System.Xml.Serialization;
using ICSharpCode.Core;
using FenviDor.IotMqtt.TypeDto;
using Caliburn.Micro;
using FenviDor.View;

namespace FenviDor.Components.Parts.IOT.MQTT
{
    public partial class MqttViewModel : ScreenBase<MqttConfigCenterInfo>
    {
        /// <summary>
        /// Runs the whole import from one call: it opens the file dialog, several modal message
        /// boxes and a Caliburn.Micro dialog, so it has to be called where WPF windows can be
        /// shown. Each stage either returns early after a message or falls through to the next.
        /// importState ends up true only when the connection was stored and the file either had no
        /// data configurations or all of them were processed. Exceptions from parsing or from the
        /// DAL inside the read-and-store block go to the inner handler as a file-read failure, and
        /// anything else goes to the outer handler.
        /// </summary>
        public void ImportDataConfig()
        {
            try
            {
                // Id of the stored connection that the data configurations, the time format use
                // and the final refresh are keyed to. It stays 0 until the update branch or the
                // add branch sets it, so any step before that which reads it passes 0.
                int exportConfigId = 0;
                // Replaced by the deserialized file content before any of its fields is read; the
                // final flag copy reads it only after a completed import, so the empty instance is
                // never used.
                MqttInfoExport mqttInfo = new MqttInfoExport();
                // Both default-seeding calls run before the dialog opens, so they run even when
                // the user cancels or the file later fails validation.
                DAL.IotMqttDAL.DefaultTimeFormatInit();
                DAL.IotMqttDAL.DefaultBinationType();
                // Decides between the success refresh and the import-failed message at the end. A
                // cancelled dialog leaves it false, so cancelling shows the failed message.
                bool importState = false;
                ConfigureConnectionDto configureConnectionDto = new ConfigureConnectionDto();
                // Stays an empty string when no connection is shown. Otherwise it holds the
                // current connection as JSON, and RestoreInitial uses it after the model is
                // reloaded.
                string before = string.Empty;
                if (null != ConnectionConfigNormal)
                {
                    // Save writes the current connection's settings into the DTO. The serialized
                    // copy is taken before anything is imported, so it records the selection as it
                    // was before the import.
                    ConnectionConfigNormal.Save(configureConnectionDto);
                    before = JsonConvert.SerializeObject(configureConnectionDto);
                }

                // The dialog starts with the *.cfg filter but also offers JSON and all files;
                // whichever file is chosen is read as JSON further down, so its extension makes no
                // difference.
                OpenFileDialog dialog = FenviDor.HMI.Controls.FileDialogHelper.OpenFileDialog("*.cfg", "Configuration Files (*.cfg)|*.cfg|JSON Files (*.json)|*.json|All Files (*.*)|*.*");

                // The three tests are joined by OR. When the dialog returns OK or leaves a file
                // name set, the block runs. With Cancel and no name, all three fail, the block is
                // skipped and importState stays false.
                if ((dialog.ShowDialog() == true) || (!string.IsNullOrEmpty(dialog.FileName)) || (File.Exists(dialog.FileName)))
                {
                    try
                    {
                        // Opening with FileShare.None fails while another process holds the file
                        // open, so this open-and-close probe catches a file in use before any
                        // reading. Nothing is read from this stream; it only tests access.
                        var fileStream = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read, FileShare.None);
                        fileStream.Close();
                    }
                    catch
                    {
                        // The bare catch takes every exception from the probe, such as a missing
                        // file, denied access or a sharing violation. Each one ends here with the
                        // file-occupied message and no other change.
                        Torvoto.Presentation.Services.MessageService.Show(Fs.StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Recipe_Maximum_number_The_file_is_occupied_please_check}"));
                        return;
                    }

                    try
                    {
                        // These three loaders run before the file is parsed, so whatever they load
                        // is already in place for the id and name matching further down, which
                        // reads MonitorPointInfo and TimeFormatInfoCollection.
                        GetPointInternalVariableData();//获取库自带变量值
                        GetTimeFormatInit();
                        GetCombinationTypeInit();
                       
                        #region 获取映射类型条件
                        // Maps each DataType member's name string, as ToString writes it, to the
                        // member itself, by walking Enum.GetValues once.
                        var enumTypeEx = new Dictionary<string, DataType>();
                        foreach (DataType dataType in Enum.GetValues(typeof(DataType)))
                        {
                            enumTypeEx.Add(dataType.ToString(), dataType);
                        }
                        #endregion

                        #region 库自带变量
                        // Builds one InternalVariableInfo for each row of the library's internal
                        // variable table, copying its Id, Function, Name, DataType and Describe
                        // columns.
                        var internalVariableInfos = new List<InternalVariableInfo>();
                        foreach (DataRow row in DAL.IotMqttDAL.GetMqttLibraryInternalVariable().Rows)
                        {
                            // The Id column goes through ToString and Convert.ToInt32, so a
                            // non-numeric value throws a FormatException, which the inner catch
                            // reports as a file-read failure.
                            var iD = Convert.ToInt32(row["Id"].ToString());

                            // Enum.TryParse accepts a member name or numeric text. Text that
                            // matches neither does not throw; it leaves functiontypeenum at the
                            // enum's default value.
                            Enum.TryParse(row["Function"].ToString(), out FunctionType functiontypeenum);
                            var functiontype = functiontypeenum;

                            var name = row["Name"].ToString();
                            var dataType = row["DataType"].ToString();
                            var describe = row["Describe"].ToString();

                            // Each entry is created through CreateAsChild and then filled field by
                            // field from the row's string columns; DataType stays a string here
                            // and is not converted to the enum.
                            var info = InternalVariableInfo.CreateAsChild();
                            info.Id = iD;
                            info.Function = functiontype;
                            info.Name = name;
                            info.DataType = dataType;
                            info.Describe = describe;
                            internalVariableInfos.Add(info);
                        }
                        #endregion

                        #region 检查数据合规性
                        // The whole file is read into memory in one call and parsed as an
                        // MqttInfoExport. Malformed JSON throws, and the inner catch reports it
                        // with the parser's exception text.
                        string datatxt = File.ReadAllText(dialog.FileName);
                        mqttInfo = JsonConvert.DeserializeObject<MqttInfoExport>(datatxt);
                        // A file whose JSON is the literal null yields no object. This path shows
                        // the no-data message with the tip caption and stops before anything is
                        // written.
                        if (mqttInfo == null)
                        {
                            string captions = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                            MessageBox.Show(Fs.StringParser.Parse("${res:iotmqtt.No.data.imported.please.check.the.file}"), captions);
                            return;
                        }
                        else
                        {
                            // Without the connection section nothing is imported, so a file
                            // holding only data configurations is refused with the same no-data
                            // message.
                            if (mqttInfo.ConnectionConfigNormal == null)
                            {
                                MessageBox.Show(Fs.StringParser.Parse("${res:iotmqtt.No.data.imported.please.check.the.file}"));
                                return;
                            }
                            else
                            {
                                #region 检查数据合规
                                // Every check below calls Trim on the raw field. A field missing
                                // from the file is null, so it throws and ends in the inner catch
                                // instead of showing its own message. A blank or whitespace-only
                                // file name is refused here.
                                if (string.IsNullOrEmpty(mqttInfo.ConnectionConfigNormal.FileName.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.The.configuration.file.name.cannot.be.empty}"));
                                    return;
                                }

                                // Length is measured before trimming, so surrounding spaces count.
                                // A 31-character name with two trailing spaces is 33 long and is
                                // refused, although the trimmed value stored later would have
                                // fitted.
                                if (mqttInfo.ConnectionConfigNormal.FileName.Length > 32)
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Variable.can.input.up.to.characters}"));
                                    return;
                                }

                                // The IP is only checked for not being blank; its format is not
                                // validated anywhere in this method.
                                if (string.IsNullOrEmpty(mqttInfo.ConnectionConfigNormal.Ip.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.IP.cannot.be.empty}"));
                                    return;
                                }

                                // A blank port is refused here, before parsing, with the same
                                // message that out-of-range and fractional ports get.
                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.Port.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                                    return;
                                }

                                // decimal.TryParse accepts whitespace around the digits and a
                                // leading sign, so " 8080 " and "-1" both parse and go on to the
                                // fraction and range checks. Text such as "80a" fails the parse
                                // and gets the port message.
                                if (decimal.TryParse(mqttInfo.ConnectionConfigNormal.Port, out decimal portNum))
                                {
                                    // Fractions are refused by looking for a dot in the parsed
                                    // value's ToString. Under a culture that writes a dot, 80.5
                                    // and even 80.0 are refused, because decimal keeps the scale
                                    // that was written, while 8080 passes.
                                    if (portNum.ToString().Contains("."))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                                        return;
                                    }
                                    else
                                    {
                                        // Accepted range is 0 to 65535 inclusive: 0 and 65535
                                        // pass, 65536 and -1 fail.
                                        if (portNum < 0 || portNum > 65535)
                                        {
                                            MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.digital.portrangefrom0to65535}"));
                                    return;
                                }

                                // KeepAlive follows the same rules as the port: blank is refused,
                                // the value must parse as a decimal, must contain no dot and must
                                // lie from 0 to 65535.
                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.KeepAlive.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                                    return;
                                }

                                // Parsing works as for the port, so " 60 " passes and is trimmed
                                // only later in the formatting step.
                                if (decimal.TryParse(mqttInfo.ConnectionConfigNormal.KeepAlive, out decimal cKeepAlive))
                                {
                                    if (cKeepAlive.ToString().Contains("."))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                                        return;
                                    }
                                    else
                                    {
                                        // Example: 0 and 65535 pass; 70000 is refused with the
                                        // KeepAlive message.
                                        if (cKeepAlive < 0 || cKeepAlive > 65535)
                                        {
                                            MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.KeepAlive.ranges.from0to65535.inpure.numbers}"));
                                    return;
                                }

                                #region 推送设置检查
                                // The push cycle is checked whatever PushMethodDto is, so even a
                                // connection using change push needs a valid cycle value in the
                                // file to be imported.
                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.PushCycleTime.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                                    return;
                                }

                                if (decimal.TryParse(mqttInfo.ConnectionConfigNormal.PushCycleTime, out decimal pushCycleNum))
                                {
                                    if (pushCycleNum.ToString().Contains("."))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                                        return;
                                    }
                                    else
                                    {
                                        // The lower bound here is 1, not 0: a cycle of 0 is
                                        // refused with the same message as 70000, while 1 and
                                        // 65535 pass.
                                        if (pushCycleNum < 1 || pushCycleNum > 65535)
                                        {
                                            MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Push.pure.numbers.witha.cycle.range.of0to65535}"));
                                    return;
                                }
                                #endregion

                                #region 离线缓存检查
                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.ReportingInterval.Trim()))
                                {
                                    // A blank reporting interval becomes "100" before validation.
                                    // The default is written into mqttInfo, so it is stored with
                                    // the connection as if it had been in the file.
                                    mqttInfo.ConnectionConfigNormal.ReportingInterval = "100";
                                }
                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.ReportingInterval.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                                    return;
                                }

                                // Same parse-and-dot test as above, so "100" passes while "100.0"
                                // and "abc" are refused.
                                if (decimal.TryParse(mqttInfo.ConnectionConfigNormal.ReportingInterval, out decimal ReportingIntervalNum))
                                {
                                    if (ReportingIntervalNum.ToString().Contains("."))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                                        return;
                                    }
                                    else
                                    {
                                        // Range 0 to 200 inclusive: 200 passes, 201 is refused.
                                        if (ReportingIntervalNum < 0 || ReportingIntervalNum > 200)
                                        {
                                            MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numberswith.a.reporting.interval.range.of0200}"));
                                    return;
                                }

                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.SamplingInterval.Trim()))
                                {
                                    // A blank sampling interval becomes "10" and is validated and
                                    // stored like a value read from the file.
                                    mqttInfo.ConnectionConfigNormal.SamplingInterval = "10";
                                }

                                if (string.IsNullOrWhiteSpace(mqttInfo.ConnectionConfigNormal.SamplingInterval.Trim()))
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                                    return;
                                }

                                // Whole numbers only, parsed and tested for a dot in the same way
                                // as the other numeric fields.
                                if (decimal.TryParse(mqttInfo.ConnectionConfigNormal.SamplingInterval, out decimal SamplingIntervalNum))
                                {
                                    if (SamplingIntervalNum.ToString().Contains("."))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                                        return;
                                    }
                                    else
                                    {
                                        // Range 0 to 200 inclusive, the same as the reporting
                                        // interval.
                                        if (SamplingIntervalNum < 0 || SamplingIntervalNum > 200)
                                        {
                                            MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.conn_time.Pure.numbers.with.a.sampling.interval.range.of0200}"));
                                    return;
                                }
                                #endregion

                                #region 数据配置
                                // At this stage data configurations are only checked for a
                                // non-empty description of at most 200 characters. Duplicate
                                // descriptions are checked later, after the connection has already
                                // been written.
                                if (mqttInfo.ConnectionConfigData != null)
                                {
                                    if (mqttInfo.ConnectionConfigData.DataConfig != null)
                                    {
                                        // A data configuration entry whose ConfigNormal is null
                                        // throws on this property access and ends in the inner
                                        // catch.
                                        foreach (var item in mqttInfo.ConnectionConfigData.DataConfig)
                                        {
                                            // IsNullOrEmpty is used without Trim, so a description
                                            // made only of spaces passes here and is trimmed to an
                                            // empty string in the save loop.
                                            if (string.IsNullOrEmpty(item.ConfigNormal.ConfigDesc))
                                            {
                                                string captionsdfs = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                                                MessageBox.Show(Fs.StringParser.Parse("${res:iotmqtt.The.data.configuration.description.cannot.be.empty}"), captionsdfs);
                                                return;
                                            }

                                            // The length is measured before trimming: 200
                                            // characters pass, 201 are refused with the tip
                                            // caption.
                                            if (item.ConfigNormal.ConfigDesc.Length > 200)
                                            {
                                                string captionsdfs = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                                                MessageBox.Show(Fs.StringParser.Parse("${res:FenviDor.mqtt.maximum.of.characters.200.chu.configuration}"), captionsdfs);
                                                return;
                                            }
                                        }
                                    }
                                }
                                #endregion

                                #region 鉴权
                                // User name and password are only required when IsAuthentication
                                // is set. Otherwise they are neither checked nor trimmed, and they
                                // are stored as they came in the file.
                                if (mqttInfo.ConnectionConfigNormal.IsAuthentication)
                                {
                                    // The trimmed user name must not be empty, while the 128 limit
                                    // below applies to the untrimmed length.
                                    if (string.IsNullOrEmpty(mqttInfo.ConnectionConfigNormal.UserName.Trim()))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Mqtt.UserNameNotEmpty}"));
                                        return;
                                    }

                                    // 128 characters pass and 129 are refused, spaces included.
                                    if (mqttInfo.ConnectionConfigNormal.UserName.Length > 128)
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.mqtt.The.username.can.be.entered.with.maximum}"));
                                        return;
                                    }
                                    // Same rule as the user name: the trimmed password must not be
                                    // empty, and the untrimmed length may be at most 128.
                                    if (string.IsNullOrEmpty(mqttInfo.ConnectionConfigNormal.Password.Trim()))
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.Export.PasswordValid}"));
                                        return;
                                    }

                                    if (mqttInfo.ConnectionConfigNormal.Password.Length > 128)
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.mqtt.The.password.can.be.entered.with.a.maximum.of.128.characters}"));
                                        return;
                                    }
                                }
                                #endregion

                                #region 按需推送名称校正
                                // For variable-change push, the connection's trigger tag is
                                // matched to the project's monitor points, first by TagId and then
                                // by TagName. With no match, the tag is cleared and the push
                                // method falls back to ChangePush instead of refusing the file.
                                if (mqttInfo.ConnectionConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                {
                                    // A TagId of 0 is refused outright, so the name fallback below
                                    // only serves a non-zero id that no longer exists in the
                                    // project.
                                    if (mqttInfo.ConnectionConfigNormal.TagId == 0)
                                    {
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Please.select.a.monitoring.point}"));
                                        return;
                                    }

                                    // Example: the file has TagId 7 and TagName "Speed". The
                                    // project has no id 7 but has "Speed" as id 12, so the
                                    // connection is rewritten to id 12. If neither exists, it
                                    // becomes ChangePush with TagId 0 and an empty name.
                                    var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId == mqttInfo.ConnectionConfigNormal.TagId);

                                    if (p == null)
                                    {
                                        p = MonitorPointInfo.FirstOrDefault((x) => x.Name == mqttInfo.ConnectionConfigNormal.TagName);
                                        if (p == null)
                                        {
                                            mqttInfo.ConnectionConfigNormal.TagId = 0;
                                            mqttInfo.ConnectionConfigNormal.TagName = "";
                                            mqttInfo.ConnectionConfigNormal.PushMethodDto = PushCycleTypeDto.ChangePush;
                                        }
                                        else
                                        {
                                            mqttInfo.ConnectionConfigNormal.TagName = p.Name;
                                            mqttInfo.ConnectionConfigNormal.TagId = p.TagId;
                                        }
                                    }
                                    else
                                    {
                                        // A match by id wins over the name: the project's current
                                        // name replaces the one in the file, and the id is kept.
                                        if (p.Name != mqttInfo.ConnectionConfigNormal.TagName)
                                        {
                                            mqttInfo.ConnectionConfigNormal.TagName = p.Name;
                                            mqttInfo.ConnectionConfigNormal.TagId = p.TagId;
                                        }
                                    }
                                }
                                #endregion

                                #region 参数格式化
                                // Trimming happens only after every check has passed, so the
                                // checks saw the raw values and the stored values are the trimmed
                                // ones.
                                mqttInfo.ConnectionConfigNormal.FileName = mqttInfo.ConnectionConfigNormal.FileName.Trim();
                                mqttInfo.ConnectionConfigNormal.Ip = mqttInfo.ConnectionConfigNormal.Ip.Trim();
                                mqttInfo.ConnectionConfigNormal.Port = mqttInfo.ConnectionConfigNormal.Port.Trim();

                                // CustomString is trimmed only when a constant device id uses it.
                                // The Variable type keeps its fields as they came.
                                switch (mqttInfo.ConnectionConfigNormal.VariableType)
                                {
                                    case Components.Common.VariableTypeDto.Constant:
                                        if (mqttInfo.ConnectionConfigNormal.UseCustomString)
                                        {
                                            mqttInfo.ConnectionConfigNormal.CustomString = mqttInfo.ConnectionConfigNormal.CustomString.Trim();
                                        }

                                        break;
                                    case Components.Common.VariableTypeDto.Variable:
                                        break;
                                }

                                // KeepAlive is trimmed in every case, so " 60 " is stored as "60".
                                mqttInfo.ConnectionConfigNormal.KeepAlive = mqttInfo.ConnectionConfigNormal.KeepAlive.Trim();

                                // Only PeriodicPush trims the cycle time. The other two methods
                                // store it exactly as it was validated, surrounding spaces
                                // included.
                                switch (mqttInfo.ConnectionConfigNormal.PushMethodDto)
                                {
                                    case PushCycleTypeDto.PeriodicPush:
                                        mqttInfo.ConnectionConfigNormal.PushCycleTime = mqttInfo.ConnectionConfigNormal.PushCycleTime.Trim();
                                        break;
                                    case PushCycleTypeDto.ChangePush:
                                        break;
                                    case PushCycleTypeDto.VariableChangePush:
                                        break;
                                }

                                // Credentials are trimmed only together with the check above, so
                                // with authentication off any padding stays in the stored JSON.
                                if (mqttInfo.ConnectionConfigNormal.IsAuthentication)
                                {
                                    mqttInfo.ConnectionConfigNormal.UserName = mqttInfo.ConnectionConfigNormal.UserName.Trim();
                                    mqttInfo.ConnectionConfigNormal.Password = mqttInfo.ConnectionConfigNormal.Password.Trim();
                                }

                                // The intervals, including defaults set above, are trimmed only
                                // when offline caching is enabled.
                                if (mqttInfo.ConnectionConfigNormal.IsEnableOfflineCache)
                                {
                                    mqttInfo.ConnectionConfigNormal.ReportingInterval = mqttInfo.ConnectionConfigNormal.ReportingInterval.Trim();
                                    mqttInfo.ConnectionConfigNormal.SamplingInterval = mqttInfo.ConnectionConfigNormal.SamplingInterval.Trim();
                                }

                                #endregion
                                #endregion


                                #region 存储数据配置
                                #region 导入连接

                                // An existing connection whose FileName equals the trimmed
                                // imported name, compared with the case-sensitive string ==,
                                // counts as a clash and needs the user's confirmation before
                                // anything is written.
                                var connInfo = Model.ConfigureConnection.FirstOrDefault(p => p.ConnectionConfigNormal.FileName == mqttInfo.ConnectionConfigNormal.FileName);
                                if (connInfo != null)
                                {
                                    string importImgText = Fs.StringParser.Parse("${res:ImportIsOverride}");
                                    List<string> concentration = new List<string>();
                                    concentration.Add(importImgText);
                                    // The override prompt is a modal Caliburn.Micro dialog shown
                                    // through the window manager. Only an Override result
                                    // continues; any other result returns before the connection is
                                    // written.
                                    var windowManager = IoC.Get<IWindowManager>();
                                    var dlg = new ImportExportMessageBoxViewModel(concentration, true);
                                    windowManager.ShowDialog(dlg, null, WindowManagerSettings.DefaultShowDialogSettings);
                                    if (dlg.Result == EnumAddressLableMsgBoxResult.Override)
                                    {
                                        // Overwriting removes the old connection row, its monitor
                                        // point use and its time format use, all keyed by the old
                                        // row's Id, before the imported connection is stored
                                        // again.
                                        DAL.IotMqttDAL.DeleteMqttConfigConnection(connInfo.Id);
                                        DAL.IotMqttDAL.DeleteMonitorPointUseByConnId(connInfo.Id, (int)FunctionType.InternalVariable);
                                        DAL.IotMqttDAL.DeletetMqttTimeFormatUse(connInfo.Id);

                                        // Connections using the TCPThicken connect method keep
                                        // files in the project's iotmqtt folder, under a subfolder
                                        // named by the connection config's Id. That folder is
                                        // deleted recursively together with everything in it.
                                        if (connInfo.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)//连接方式为：证书
                                        {
                                            string earPath = Path.Combine(Projects.HMIConfigInfo.ProjectDirectory, "iotmqtt", connInfo.ConnectionConfigNormal.Id.ToString());
                                            try
                                            {
                                                if (connInfo.ConnectionConfigNormal.ConnectMethod == ConnectType.TCPThicken)
                                                {
                                                    if (System.IO.Directory.Exists(earPath))
                                                    {
                                                        System.IO.Directory.Delete(earPath, true);//递归删除文件夹及文件
                                                        System.Console.WriteLine("证书路径:" + earPath + "删除成功");
                                                    }
                                                }
                                            }
                                            catch (Exception deleteError)
                                            {
                                                // A failed delete is only written to the console;
                                                // the import carries on, and the folder may still be
                                                // there when certificate files are imported below.
                                                System.Console.WriteLine("【证书路径：" + earPath + "删除失败：" + deleteError.Message + "】");
                                            }
                                        }

                                        // LodingInit runs before Model.ConfigureConnection is read
                                        // again. The current connection is then moved to the last
                                        // entry of the list, so the view stops pointing at the
                                        // deleted entry.
                                        LodingInit();
                                        if (Model.ConfigureConnection.Count > 0)
                                        {
                                            // When the list holds only one entry and its Id is 0,
                                            // the current selection is first set to null; the next
                                            // line then sets it to that same entry.
                                            if (Model.ConfigureConnection.Count == 1 && Model.ConfigureConnection.FirstOrDefault().Id == 0)
                                            {
                                                ConnectionConfigNormal = null;
                                            }
                                            ConnectionConfigNormal = Model.ConfigureConnection.LastOrDefault();
                                            NotifyOfPropertyChange(() => ConnectionConfigNormal);
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                // The name lookup is repeated on the reloaded list. After an
                                // overwrite that took effect, the name is gone and the add branch
                                // below runs. If the list still holds it, the user is asked again
                                // and the existing row is updated in place.
                                var connInfoImport = Model.ConfigureConnection.FirstOrDefault(p => p.ConnectionConfigNormal.FileName == mqttInfo.ConnectionConfigNormal.FileName);
                                if (connInfoImport != null)
                                {
                                    string importImgText = Fs.StringParser.Parse("${res:ImportIsOverride}");
                                    List<string> concentration = new List<string>();
                                    concentration.Add(importImgText);
                                    var windowManager = IoC.Get<IWindowManager>();
                                    var dlg = new ImportExportMessageBoxViewModel(concentration, true);
                                    windowManager.ShowDialog(dlg, null, WindowManagerSettings.DefaultShowDialogSettings);
                                    if (dlg.Result == EnumAddressLableMsgBoxResult.Override)
                                    {
                                        // DeviceID is rebuilt from the file's settings rather than
                                        // read from it. For Constant it starts empty, gets "$sn"
                                        // when UseDeviceSN is set, and then gets the custom string
                                        // appended. With both on and "A1", the result is "$snA1";
                                        // with only the string it is "A1"; with neither it stays
                                        // empty.
                                        mqttInfo.ConnectionConfigNormal.DeviceID = "";
                                        switch (mqttInfo.ConnectionConfigNormal.VariableType)
                                        {
                                            case Components.Common.VariableTypeDto.Constant:
                                                if (mqttInfo.ConnectionConfigNormal.UseDeviceSN)
                                                {
                                                    mqttInfo.ConnectionConfigNormal.DeviceID = "$sn";
                                                }
                                                if (mqttInfo.ConnectionConfigNormal.UseCustomString)
                                                {
                                                    mqttInfo.ConnectionConfigNormal.DeviceID += mqttInfo.ConnectionConfigNormal.CustomString;
                                                }

                                                break;
                                            case Components.Common.VariableTypeDto.Variable:
                                                // For Variable, the id is the address abbreviation
                                                // wrapped in braces, for example "{X}" for an
                                                // abbreviation "X". The address is then moved to the
                                                // local device whenever its DeviceId differs, so an
                                                // imported address points at this project's local
                                                // device.
                                                mqttInfo.ConnectionConfigNormal.DeviceID = "{" + mqttInfo.ConnectionConfigNormal.VariableTypeAddress.Abbreviation + "}";

                                                var addressDevice = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                if (addressDevice.DeviceId != mqttInfo.ConnectionConfigNormal.VariableTypeAddress.DeviceId)
                                                {
                                                    mqttInfo.ConnectionConfigNormal.VariableTypeAddress.DeviceId = addressDevice.DeviceId;
                                                }
                                                break;
                                        }

                                        #region 参数格式化
                                        // Records whether the connection ends up bound to an
                                        // existing monitor point; after the update succeeds, it
                                        // decides whether a monitor point use row is added.
                                        bool IsAddressMonitor = false;
                                        // The connection JSON is taken here, before the tag check
                                        // that follows. It therefore holds the tag as corrected by
                                        // the earlier check, while IsAddressMonitor comes from
                                        // this one.
                                        var connInfoValue = JsonConvert.SerializeObject(mqttInfo.ConnectionConfigNormal);
                                        // Repeats the earlier tag matching. Here any successful
                                        // match, whether by id or by name, also sets
                                        // IsAddressMonitor; a downgrade to ChangePush leaves it
                                        // false.
                                        if (mqttInfo.ConnectionConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                        {
                                            var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId == mqttInfo.ConnectionConfigNormal.TagId);

                                            if (p == null)
                                            {
                                                p = MonitorPointInfo.FirstOrDefault((x) => x.Name == mqttInfo.ConnectionConfigNormal.TagName);
                                                if (p == null)
                                                {
                                                    mqttInfo.ConnectionConfigNormal.TagId = 0;
                                                    mqttInfo.ConnectionConfigNormal.TagName = "";
                                                    mqttInfo.ConnectionConfigNormal.PushMethodDto = PushCycleTypeDto.ChangePush;
                                                }
                                                else
                                                {
                                                    mqttInfo.ConnectionConfigNormal.TagName = p.Name;
                                                    mqttInfo.ConnectionConfigNormal.TagId = p.TagId;
                                                    IsAddressMonitor = true;
                                                }
                                            }
                                            else
                                            {
                                                if (p.Name != mqttInfo.ConnectionConfigNormal.TagName)
                                                {
                                                    mqttInfo.ConnectionConfigNormal.TagName = p.Name;
                                                    mqttInfo.ConnectionConfigNormal.TagId = p.TagId;
                                                    IsAddressMonitor = true;
                                                }
                                                else
                                                {
                                                    IsAddressMonitor = true;
                                                }
                                            }
                                        }

                                        #endregion


                                        #region 时间
                                        // Clears this connection's old time format use before a
                                        // format is chosen; the new use row is added only after
                                        // the connection update succeeds.
                                        DAL.IotMqttDAL.DeletetMqttTimeFormatUse(connInfoImport.Id);
                                        int timeFormatId = 0;
                                        // A missing time format section or list is replaced with
                                        // empty ones, so the selection below always has a list to
                                        // read.
                                        if (mqttInfo.ConnectionConfigTimeFormat == null)
                                        {
                                            mqttInfo.ConnectionConfigTimeFormat = new ConnectionConfigTimeFormatDto();
                                        }

                                        if (mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos == null)
                                        {
                                            mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                        }

                                        // With an empty list, the first project time format marked
                                        // IsSystem becomes the connection's format. It is copied
                                        // field by field into a new DTO that replaces the list. If
                                        // the project has none, defaultTime is null and the copy
                                        // throws into the inner catch.
                                        if (mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Count == 0)
                                        {
                                            TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                            var defaultTime = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                            timeFormat.TimeId = defaultTime.TimeId;
                                            timeFormat.Id = defaultTime.Id;
                                            timeFormat.Name = defaultTime.Name;
                                            timeFormat.TimiFormat = defaultTime.TimeFormat;
                                            // The zone is copied; any other value leaves TimeZoneDto
                                            // at its default.
                                            switch (defaultTime.TimeZone)
                                            {
                                                case TimeZoneType.UTC:
                                                    timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                    break;
                                                case TimeZoneType.Shanghai:
                                                    timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                    break;
                                            }

                                            timeFormat.Describe = defaultTime.Describe;
                                            mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                            mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                            timeFormatId = defaultTime.TimeId;
                                        }
                                        else
                                        {
                                            // Only the first imported time format is considered.
                                            // On the paths that find a project match, the imported
                                            // list is stored unchanged, and any further entries go
                                            // with it.
                                            TimeFormatInfoDto timeFormatImport = mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.FirstOrDefault<TimeFormatInfoDto>();

                                            // TimeId 0 in the file means no specific format and
                                            // takes the system default, as an empty list does.
                                            if (timeFormatImport.TimeId == 0)
                                            {
                                                TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                                var defaultTime = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                                timeFormat.TimeId = defaultTime.TimeId;
                                                timeFormat.Id = defaultTime.Id;
                                                timeFormat.Name = defaultTime.Name;
                                                timeFormat.TimiFormat = defaultTime.TimeFormat;
                                                switch (defaultTime.TimeZone)
                                                {
                                                    case TimeZoneType.UTC:
                                                        timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                        break;
                                                    case TimeZoneType.Shanghai:
                                                        timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                        break;
                                                }

                                                timeFormat.Describe = defaultTime.Describe;
                                                mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                                mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                                timeFormatId = defaultTime.TimeId;
                                            }
                                            else
                                            {
                                                // Match by TimeId, then by Name. Id 3 missing while
                                                // the name "ISO" exists as id 5 gives 5. A name
                                                // found nowhere gives the system default, whether or
                                                // not the id matched.
                                                var timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.TimeId == timeFormatImport.TimeId);
                                                if (timeFindExit == null)
                                                {
                                                    timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.Name == timeFormatImport.Name);
                                                    if (timeFindExit == null)
                                                    {
                                                        TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                                        timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                                        timeFormat.TimeId = timeFindExit.TimeId;
                                                        timeFormat.Id = timeFindExit.Id;
                                                        timeFormat.Name = timeFindExit.Name;
                                                        timeFormat.TimiFormat = timeFindExit.TimeFormat;
                                                        switch (timeFindExit.TimeZone)
                                                        {
                                                            case TimeZoneType.UTC:
                                                                timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                                break;
                                                            case TimeZoneType.Shanghai:
                                                                timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                                break;
                                                        }

                                                        timeFormat.Describe = timeFindExit.Describe;
                                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                                        timeFormatId = timeFindExit.TimeId;
                                                    }
                                                    else
                                                    {
                                                        timeFormatId = timeFindExit.TimeId;
                                                    }
                                                }
                                                else
                                                {
                                                    // Even after an id match, the name decides. If the
                                                    // file's name is not in the project, the system
                                                    // default is used; otherwise the id of the name
                                                    // match is taken, which can differ from the id that
                                                    // matched first.
                                                    timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.Name == timeFormatImport.Name);
                                                    if (timeFindExit == null)
                                                    {
                                                        TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                                        timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                                        timeFormat.TimeId = timeFindExit.TimeId;
                                                        timeFormat.Id = timeFindExit.Id;
                                                        timeFormat.Name = timeFindExit.Name;
                                                        timeFormat.TimiFormat = timeFindExit.TimeFormat;
                                                        switch (timeFindExit.TimeZone)
                                                        {
                                                            case TimeZoneType.UTC:
                                                                timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                                break;
                                                            case TimeZoneType.Shanghai:
                                                                timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                                break;
                                                        }

                                                        timeFormat.Describe = timeFindExit.Describe;
                                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                                        timeFormatId = timeFindExit.TimeId;
                                                    }
                                                    else
                                                    {
                                                        timeFormatId = timeFindExit.TimeId;
                                                    }
                                                }
                                            }
                                        }


                                        // Serialized after the selection, so the stored time
                                        // format JSON holds either the file's own list or the
                                        // single default entry built above.
                                        string connInfoTimeValue = JsonConvert.SerializeObject(mqttInfo.ConnectionConfigTimeFormat);
                                        #endregion

                                        #region 添加连接文件
                                        // The update writes the new connection JSON and time JSON
                                        // to the existing row. Only when it reports success does
                                        // exportConfigId take that row's Id, which the data
                                        // configurations below depend on.
                                        if (DAL.IotMqttDAL.UpdIotMqttConfigConnection(connInfoImport.Id, connInfoValue, null, connInfoTimeValue))
                                        {
                                            exportConfigId = connInfoImport.Id;

                                            // The monitor point use here is looked up, cleared and
                                            // re-added under mqttInfo.Id, the Id field read from
                                            // the file, while the time format use below is written
                                            // under exportConfigId.
                                            if (DAL.IotMqttDAL.GetIotMqttMonitorPointUse(mqttInfo.Id).Rows.Count > 0)
                                            {
                                                DAL.IotMqttDAL.DeleteMonitorPointUseByConnId(mqttInfo.Id, 0);
                                            }

                                            // A use row is added only when variable-change push
                                            // survived the tag check with a matched point; a
                                            // connection downgraded to ChangePush gets none.
                                            if (mqttInfo.ConnectionConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                            {
                                                if (IsAddressMonitor == true)
                                                {
                                                    DAL.IotMqttDAL.AddMonitorPointUseByConnId(mqttInfo.Id, mqttInfo.ConnectionConfigNormal.TagId);
                                                }
                                            }

                                            #region 时间
                                            //时间格式
                                            DAL.IotMqttDAL.AddMqttTimeFormatUse(timeFormatId, exportConfigId);
                                            #endregion
                                        }
                                        else
                                        {
                                            // A failed update shows the invalid-data message and
                                            // stops before certificates and data configurations
                                            // are imported.
                                            MessageBox.Show(Fs.StringParser.Parse("${res:FenviDor.Invalid.data}"));
                                            return;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // Add branch: taken when no connection of that name exists,
                                    // including right after an overwrite removed it. It repeats
                                    // the device id and tag handling of the update branch.
                                    bool IsAddressMonitor = false;
                                    // The new row is stored under this view model's ConfigId value
                                    // as its name argument.
                                    var name = ConfigId;
                                    mqttInfo.ConnectionConfigNormal.DeviceID = "";
                                    switch (mqttInfo.ConnectionConfigNormal.VariableType)
                                    {
                                        case Components.Common.VariableTypeDto.Constant:
                                            if (mqttInfo.ConnectionConfigNormal.UseDeviceSN)
                                            {
                                                mqttInfo.ConnectionConfigNormal.DeviceID = "$sn";
                                            }
                                            if (mqttInfo.ConnectionConfigNormal.UseCustomString)
                                            {
                                                mqttInfo.ConnectionConfigNormal.DeviceID += mqttInfo.ConnectionConfigNormal.CustomString;
                                            }

                                            break;
                                        case Components.Common.VariableTypeDto.Variable:
                                            mqttInfo.ConnectionConfigNormal.DeviceID = "{" + mqttInfo.ConnectionConfigNormal.VariableTypeAddress.Abbreviation + "}";

                                            var addressDevice = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                            if (addressDevice.DeviceId != mqttInfo.ConnectionConfigNormal.VariableTypeAddress.DeviceId)
                                            {
                                                mqttInfo.ConnectionConfigNormal.VariableTypeAddress.DeviceId = addressDevice.DeviceId;
                                            }
                                            break;
                                    }

                                    #region 参数格式化
                                    // As in the update branch, the JSON is taken before the tag
                                    // check below, so IsAddressMonitor reflects this check while
                                    // the stored text reflects the earlier one.
                                    var connInfoValue = JsonConvert.SerializeObject(mqttInfo.ConnectionConfigNormal);
                                    if (mqttInfo.ConnectionConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                    {
                                        var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId == mqttInfo.ConnectionConfigNormal.TagId);

                                        if (p == null)
                                        {
                                            p = MonitorPointInfo.FirstOrDefault((x) => x.Name == mqttInfo.ConnectionConfigNormal.TagName);
                                            if (p == null)
                                            {
                                                mqttInfo.ConnectionConfigNormal.TagId = 0;
                                                mqttInfo.ConnectionConfigNormal.TagName = "";
                                                mqttInfo.ConnectionConfigNormal.PushMethodDto = PushCycleTypeDto.ChangePush;
                                            }
                                            else
                                            {
                                                mqttInfo.ConnectionConfigNormal.TagName = p.Name;
                                                mqttInfo.ConnectionConfigNormal.TagId = p.TagId;
                                                IsAddressMonitor = true;
                                            }
                                        }
                                        else
                                        {
                                            if (p.Name != mqttInfo.ConnectionConfigNormal.TagName)
                                            {
                                                mqttInfo.ConnectionConfigNormal.TagName = p.Name;
                                                mqttInfo.ConnectionConfigNormal.TagId = p.TagId;
                                                IsAddressMonitor = true;
                                            }
                                            else
                                            {
                                                IsAddressMonitor = true;
                                            }
                                        }
                                    }
                                    #endregion


                                    // The import is refused when the loaded list already holds
                                    // more than 10 entries: with 11 it is refused, and with 10 an
                                    // 11th is still added. Everything before this check changed
                                    // mqttInfo only in memory, so the refusal leaves storage as it
                                    // was.
                                    if (Model.ConfigureConnection.Count > 10)
                                    {
                                        string captionsyyy = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                                        MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:iotmqtt.Configure.up.to.new.connections}"), captionsyyy);


                                        return;
                                    }
                                    #region 时间
                                    // exportConfigId is still 0 in this branch, so this delete is
                                    // keyed by 0. The new connection's time format use is added
                                    // once its row exists.
                                    DAL.IotMqttDAL.DeletetMqttTimeFormatUse(exportConfigId);
                                    int timeFormatId = 0;
                                    if (mqttInfo.ConnectionConfigTimeFormat == null)
                                    {
                                        mqttInfo.ConnectionConfigTimeFormat = new ConnectionConfigTimeFormatDto();
                                    }

                                    if (mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos == null)
                                    {
                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                    }

                                    // Same time format selection as in the update branch: an empty
                                    // list or TimeId 0 takes the IsSystem entry, and otherwise the
                                    // id is matched first and the name then decides.
                                    if (mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Count == 0)
                                    {
                                        TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                        var defaultTime = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                        timeFormat.TimeId = defaultTime.TimeId;
                                        timeFormat.Id = defaultTime.Id;
                                        timeFormat.Name = defaultTime.Name;
                                        timeFormat.TimiFormat = defaultTime.TimeFormat;
                                        switch (defaultTime.TimeZone)
                                        {
                                            case TimeZoneType.UTC:
                                                timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                break;
                                            case TimeZoneType.Shanghai:
                                                timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                break;
                                        }

                                        timeFormat.Describe = defaultTime.Describe;
                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                        mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                        timeFormatId = defaultTime.TimeId;
                                    }
                                    else
                                    {
                                        TimeFormatInfoDto timeFormatImport = mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.FirstOrDefault<TimeFormatInfoDto>();

                                        if (timeFormatImport.TimeId == 0)
                                        {
                                            TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                            var defaultTime = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                            timeFormat.TimeId = defaultTime.TimeId;
                                            timeFormat.Id = defaultTime.Id;
                                            timeFormat.Name = defaultTime.Name;
                                            timeFormat.TimiFormat = defaultTime.TimeFormat;
                                            switch (defaultTime.TimeZone)
                                            {
                                                case TimeZoneType.UTC:
                                                    timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                    break;
                                                case TimeZoneType.Shanghai:
                                                    timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                    break;
                                            }

                                            timeFormat.Describe = defaultTime.Describe;
                                            mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                            mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                            timeFormatId = defaultTime.TimeId;
                                        }
                                        else
                                        {
                                            // Example: the file has TimeId 4 named "Local", and
                                            // the project has id 4 but names it "Short" and has no
                                            // "Local". The id matches, the name lookup fails, and
                                            // the system default is used.
                                            var timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.TimeId == timeFormatImport.TimeId);
                                            if (timeFindExit == null)
                                            {
                                                timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.Name == timeFormatImport.Name);
                                                if (timeFindExit == null)
                                                {
                                                    TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                                    timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                                    timeFormat.TimeId = timeFindExit.TimeId;
                                                    timeFormat.Id = timeFindExit.Id;
                                                    timeFormat.Name = timeFindExit.Name;
                                                    timeFormat.TimiFormat = timeFindExit.TimeFormat;
                                                    switch (timeFindExit.TimeZone)
                                                    {
                                                        case TimeZoneType.UTC:
                                                            timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                            break;
                                                        case TimeZoneType.Shanghai:
                                                            timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                            break;
                                                    }

                                                    timeFormat.Describe = timeFindExit.Describe;
                                                    mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                                    mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                                    timeFormatId = timeFindExit.TimeId;
                                                }
                                                else
                                                {
                                                    timeFormatId = timeFindExit.TimeId;
                                                }
                                            }
                                            else
                                            {
                                                timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.Name == timeFormatImport.Name);
                                                if (timeFindExit == null)
                                                {
                                                    TimeFormatInfoDto timeFormat = new TimeFormatInfoDto();
                                                    timeFindExit = TimeFormatInfoCollection.FirstOrDefault<Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo>(x => x.IsSystem == true);
                                                    timeFormat.TimeId = timeFindExit.TimeId;
                                                    timeFormat.Id = timeFindExit.Id;
                                                    timeFormat.Name = timeFindExit.Name;
                                                    timeFormat.TimiFormat = timeFindExit.TimeFormat;
                                                    switch (timeFindExit.TimeZone)
                                                    {
                                                        case TimeZoneType.UTC:
                                                            timeFormat.TimeZoneDto = TimeZoneTypeDto.UTC;
                                                            break;
                                                        case TimeZoneType.Shanghai:
                                                            timeFormat.TimeZoneDto = TimeZoneTypeDto.Shanghai;
                                                            break;
                                                    }

                                                    timeFormat.Describe = timeFindExit.Describe;
                                                    mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos = new List<TimeFormatInfoDto>();
                                                    mqttInfo.ConnectionConfigTimeFormat.TimeFormatInfoCollectionDtos.Add(timeFormat);
                                                    timeFormatId = timeFindExit.TimeId;
                                                }
                                                else
                                                {
                                                    timeFormatId = timeFindExit.TimeId;
                                                }
                                            }
                                        }
                                    }


                                    // The chosen format is serialized together with the
                                    // connection; timeFormatId is linked to the new row only after
                                    // the insert succeeds.
                                    string connInfoTimeValue = JsonConvert.SerializeObject(mqttInfo.ConnectionConfigTimeFormat);
                                    #endregion

                                    #region 添加连接文件
                                    // On success, the new row's id is read as the largest
                                    // connection id, which assumes the insert just made received
                                    // the highest id.
                                    if (DAL.IotMqttDAL.AddIotMqttConfigConnection(name, connInfoValue, null, connInfoTimeValue))
                                    {
                                        #region 时间
                                        exportConfigId = DAL.IotMqttDAL.GetIotMqttConfigConnectionMaxId();

                                        //时间格式
                                        DAL.IotMqttDAL.AddMqttTimeFormatUse(timeFormatId, exportConfigId);
                                        #endregion

                                        // Any monitor point use already stored under the new id is
                                        // cleared before the matched point, if any, is linked.
                                        if (DAL.IotMqttDAL.GetIotMqttMonitorPointUse(exportConfigId).Rows.Count > 0)
                                        {
                                            DAL.IotMqttDAL.DeleteMonitorPointUseByConnId(exportConfigId, 0);
                                        }

                                        if (mqttInfo.ConnectionConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                        {
                                            if (IsAddressMonitor == true)
                                            {
                                                DAL.IotMqttDAL.AddMonitorPointUseByConnId(exportConfigId, mqttInfo.ConnectionConfigNormal.TagId);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A failed insert shows the invalid-data message; no
                                        // certificate or data configuration is imported.
                                        MessageBox.Show(Fs.StringParser.Parse("${res:FenviDor.Invalid.data}"));
                                        return;
                                    }
                                    #endregion
                                }
                                #endregion


                                #region 导入证书文件
                                // Certificate files are imported in both branches, after the
                                // connection row has been written, using the connection settings
                                // as corrected above.
                                ImportCerFile(mqttInfo.ConnectionConfigNormal);
                                #endregion

                                #region 数据点配置处理

                                // A missing data section, a null list or an empty list all count
                                // as a successful connection-only import, so the data stage is
                                // skipped and the success refresh runs.
                                var dataConfigData = new DataConfigExportDto();
                                dataConfigData = mqttInfo.ConnectionConfigData;
                                if (dataConfigData == null)
                                {
                                    importState = true;
                                }
                                // 设备数据配置，验证合格性
                                else if (dataConfigData.DataConfig == null)
                                {
                                    importState = true;
                                }
                                else if (dataConfigData.DataConfig.Count == 0)
                                {
                                    importState = true;
                                }
                                if (!importState)
                                {
                                    // Data configurations are saved only if a connection row with
                                    // exportConfigId can be read back. Otherwise the
                                    // connection-not-found message ends the import, with the
                                    // connection already stored.
                                    var connCount = DAL.IotMqttDAL.GetIotMqttConfigConnectionById(exportConfigId).Rows.Count;
                                    if (connCount > 0)
                                    {
                                        // Duplicates are found by exact comparison before
                                        // trimming. "Temp" and "Temp " are not duplicates here,
                                        // but both trim to "Temp" in the loop, so the second finds
                                        // the first in storage and updates it.
                                        var group = dataConfigData.DataConfig.GroupBy(x => x.ConfigNormal.ConfigDesc).Any(x => x.Count() > 1);
                                        if (group)
                                        {
                                            string captionsConfigDescExsit = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                                            MessageBox.Show(Fs.StringParser.Parse("${res:iotmqtt.The.data.configuration.description.in.the.file.cannot.be.duplicated}"), captionsConfigDescExsit);
                                            return;
                                        }

                                        #region MyRegion
                                        // IsdataSaveSeccess carries the result of the latest save
                                        // and gates the subscribe path. descCount holds the id of
                                        // the newest publish or subscribe row. maxDataInfo is the
                                        // data configuration id that every usage row of the
                                        // current item refers to.
                                        bool IsdataSaveSeccess = false;
                                        //数据点配置数量
                                        int configDatNormaleCount = 0;
                                        int descCount = 0;
                                        int maxDataInfo = 0;
                                        foreach (var item in dataConfigData.DataConfig)
                                        {
                                            // The trimmed description is used both for the storage
                                            // lookup below and in the stored JSON.
                                            item.ConfigNormal.ConfigDesc = item.ConfigNormal.ConfigDesc.Trim();
                                            // The connection row is read again for each item to
                                            // get its ConfigId column. That value must parse as a
                                            // GUID; otherwise Guid.Parse throws and the import
                                            // stops in the inner catch.
                                            var ConfigIdDt = DAL.IotMqttDAL.GetIotMqttConfigConnectionById(exportConfigId);
                                            #region 组织基础数据
                                            DataConfigureDto dataConfigureDto = new DataConfigureDto();

                                            dataConfigureDto.ConfigId = Guid.Parse(ConfigIdDt.Rows[0]["ConfigId"].ToString());
                                            dataConfigureDto.ConnId = exportConfigId;
                                            #region 数据点判断是否存在
                                            // Existing configurations of this connection are
                                            // scanned in row order. The first whose stored
                                            // description equals the trimmed one wins, and its Id
                                            // becomes the update target. Rows whose JSON
                                            // deserializes to null are skipped.
                                            DataTable constDataTable = DAL.IotMqttDAL.GetDataConfigurationByIdExist(exportConfigId);

                                            var descExit = false;
                                            int descExitId = 0;

                                            if (constDataTable.Rows.Count > 0)
                                            {
                                                for (int i = 0; i < constDataTable.Rows.Count; i++)
                                                {
                                                    var dataJsonNormal = JsonConvert.DeserializeObject<DataConfigureNormalDto>(constDataTable.Rows[i]["DataConfigNormal"].ToString());
                                                    if (dataJsonNormal != null)
                                                    {
                                                        if (dataJsonNormal.ConfigDesc == item.ConfigNormal.ConfigDesc)
                                                        {
                                                            descExit = true;
                                                            descExitId = Convert.ToInt32(constDataTable.Rows[i]["Id"]);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion

                                            //默认是没跟监控点关联的
                                            bool reIsAddressMonitor = false;

                                            #region 参数核对
                                            // With PushStrategy on and PeriodicPush chosen, the
                                            // item's cycle time is trimmed; no range check is made
                                            // on it here.
                                            if (item.ConfigNormal.PushStrategy)
                                            {
                                                if (item.ConfigNormal.PushMethodDto == PushCycleTypeDto.PeriodicPush)
                                                {
                                                    item.ConfigNormal.PushCycleTime = item.ConfigNormal.PushCycleTime.Trim();
                                                }
                                            }

                                            // Same id-then-name tag matching as for the
                                            // connection. A match also marks the item's
                                            // AddressMonitorDto as Monitor, and no match
                                            // downgrades the item to ChangePush with TagId 0.
                                            if (item.ConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                            {
                                                var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId == item.ConfigNormal.TagId);

                                                if (p == null)
                                                {
                                                    p = MonitorPointInfo.FirstOrDefault((x) => x.Name == item.ConfigNormal.TagName);
                                                    if (p == null)
                                                    {
                                                        item.ConfigNormal.TagId = 0;
                                                        item.ConfigNormal.TagName = "";
                                                        item.ConfigNormal.PushMethodDto = PushCycleTypeDto.ChangePush;
                                                    }
                                                    else
                                                    {
                                                        item.ConfigNormal.TagName = p.Name;
                                                        item.ConfigNormal.TagId = p.TagId;
                                                        item.ConfigNormal.AddressMonitorDto = AddressMonitorInternalTypeDto.Monitor;
                                                        reIsAddressMonitor = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (p.Name != item.ConfigNormal.TagName)
                                                    {
                                                        item.ConfigNormal.TagName = p.Name;
                                                        item.ConfigNormal.TagId = p.TagId;
                                                        item.ConfigNormal.AddressMonitorDto = AddressMonitorInternalTypeDto.Monitor;
                                                        reIsAddressMonitor = true;
                                                    }
                                                    else
                                                    {
                                                        item.ConfigNormal.AddressMonitorDto = AddressMonitorInternalTypeDto.Monitor;
                                                        reIsAddressMonitor = true;
                                                    }
                                                }
                                            }
                                            #endregion

                                            // A new configuration is stored with the item's
                                            // ConfigNormal as JSON. Its id is then read as the
                                            // largest data configuration id, and every usage row
                                            // below refers to that id.
                                            if (descExit == false)
                                            {
                                                #region  存储主配置
                                                var ConfigNormalValue = JsonConvert.SerializeObject(item.ConfigNormal);
                                                dataConfigureDto.DataConfigureNormalDto = new DataConfigureNormalDto();

                                                IsdataSaveSeccess = DAL.IotMqttDAL.AddDataConfiguration(dataConfigureDto.ConfigId.ToString(), dataConfigureDto.ConnId.ToString(), ConfigNormalValue, null, null, null, null);
                                                //配置
                                                maxDataInfo = DAL.IotMqttDAL.GetDataConfigMaxId();
                                                configDatNormaleCount = maxDataInfo;

                                                #region 对监控点数据处理
                                                // Deletes only the first monitor point use row found
                                                // for this id; the full clean-up by data id follows
                                                // after this branch.
                                                var monitorPointDt = DAL.IotMqttDAL.GetIotMqttMonitorPointUseData(maxDataInfo);
                                                if (monitorPointDt.Rows.Count > 0)
                                                {
                                                    DAL.IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(monitorPointDt.Rows[0]["Id"]));
                                                }

                                                if (item.ConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                                {
                                                    if (reIsAddressMonitor == true)
                                                    {
                                                        DAL.IotMqttDAL.AddMonitorPointUseByDataConfigId(dataConfigureDto.ConnId, maxDataInfo, item.ConfigNormal.TagId);
                                                    }
                                                }
                                                #endregion
                                                #endregion
                                            }
                                            else
                                            {
                                                #region  存储主配置
                                                // Updating an existing configuration: an item not
                                                // using variable-change push loses its TagId and
                                                // monitor binding. A variable-change item, which
                                                // only gets here with a matched point, is marked
                                                // Monitor.
                                                if (item.ConfigNormal.PushMethodDto != PushCycleTypeDto.VariableChangePush)
                                                {
                                                    item.ConfigNormal.TagId = 0;
                                                    reIsAddressMonitor = false;
                                                }
                                                else
                                                {
                                                    item.ConfigNormal.AddressMonitorDto = AddressMonitorInternalTypeDto.Monitor;
                                                }
                                                var ConfigNormalValue = JsonConvert.SerializeObject(item.ConfigNormal);
                                                // An update is keyed by the id of the row matched by
                                                // description, not by the id carried in the file.
                                                IsdataSaveSeccess = DAL.IotMqttDAL.UpdateDataConfiguration(dataConfigureDto.ConfigId.ToString(), dataConfigureDto.ConnId.ToString(), ConfigNormalValue, descExitId);
                                                //更新存储的主配置ID
                                                maxDataInfo = descExitId;
                                                configDatNormaleCount = maxDataInfo;
                                                #region 对监控点数据处理
                                                var monitorPointDt = DAL.IotMqttDAL.GetIotMqttMonitorPointUseData(maxDataInfo);
                                                if (monitorPointDt.Rows.Count > 0)
                                                {
                                                    DAL.IotMqttDAL.DeleteMonitorPointUse(Convert.ToInt32(monitorPointDt.Rows[0]["Id"]));
                                                }

                                                if (item.ConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                                {
                                                    if (reIsAddressMonitor == true)
                                                    {
                                                        DAL.IotMqttDAL.AddMonitorPointUseByDataConfigId(dataConfigureDto.ConnId, maxDataInfo, item.ConfigNormal.TagId);
                                                    }
                                                }
                                                #endregion
                                                #endregion
                                            }
                                            #endregion
                                            #region 同步刷新数据
                                            // Before the publish or subscribe data is written,
                                            // every publish, subscribe, bination type use and
                                            // monitor point use row of this configuration is
                                            // deleted, so a re-import replaces the rows instead of
                                            // adding to them. The use added in the branch above is
                                            // removed too, which is why it is added again just
                                            // below.
                                            DAL.IotMqttDAL.DeletePublishByDataId(maxDataInfo);
                                            DAL.IotMqttDAL.DeleteSubscribeByDataId(maxDataInfo);
                                            DAL.IotMqttDAL.DeleteBinationTypeUseByDataId(maxDataInfo);
                                            DAL.IotMqttDAL.DeleteMonitorPointUseByDataId(maxDataInfo);

                                            // This is the add whose row remains; without it, a
                                            // variable-change item would be left with no monitor
                                            // point use.
                                            if (item.ConfigNormal.PushMethodDto == PushCycleTypeDto.VariableChangePush)
                                            {
                                                if (reIsAddressMonitor == true)
                                                {
                                                    DAL.IotMqttDAL.AddMonitorPointUseByDataConfigId(dataConfigureDto.ConnId, maxDataInfo, item.ConfigNormal.TagId);
                                                }
                                            }
                                            #endregion
                                            #region 存储发布和订阅
                                            //存取发布配置
                                            if (item.ConfigNormal.FunctionDto == FunctionTypeDto.Publishmonitorin)
                                            {
                                                #region 组织发布基础数据
                                                // Publishmonitorin items are stored as a publish
                                                // row. Every other function goes to the subscribe
                                                // branch, which runs only when the configuration
                                                // save reported success. Each import creates a fresh
                                                // PublishId.
                                                ConfigPublishDto configPublishDto = new ConfigPublishDto();
                                                configPublishDto.DataConfigId = maxDataInfo;
                                                configPublishDto.PublishId = Guid.NewGuid();
                                                configPublishDto.ConfigId = dataConfigureDto.ConfigId;
                                                configPublishDto.ConnId = dataConfigureDto.ConnId;
                                                // The topic is trimmed on the file object and then
                                                // copied, so the stored topic has no padding.
                                                item.Publish.Topic = item.Publish.Topic.Trim();
                                                configPublishDto.Topic = item.Publish.Topic;
                                                configPublishDto.IsRetain = item.Publish.IsRetain;
                                                configPublishDto.VariablesCount = item.Publish.VariablesCount;
                                                configPublishDto.VariableType = item.Publish.VariableType;
                                                configPublishDto.MaxStringLength = item.Publish.MaxStringLength;
                                                configPublishDto.VariableTypeAddress = item.Publish.VariableTypeAddress;
                                                // Without an address in the file, a default Word
                                                // address bound to the local device is created, with
                                                // all its visibility flags turned off, and saved
                                                // into a new AddressInfoDto.
                                                if (configPublishDto.VariableTypeAddress == null)
                                                {
                                                    var dtoAddress = AddressInfo.CreateAsChild();
                                                    dtoAddress.AddressType = Address.AddressType.Word;
                                                    dtoAddress.AddressLabelIsVisible = false;
                                                    dtoAddress.DataTypeIsVisible = false;
                                                    dtoAddress.SpeedIsVisible = false;
                                                    dtoAddress.SysRegIsVisible = false;
                                                    dtoAddress.UseAddressReferenceIsVisible = false;
                                                    dtoAddress.UseStationReferenceIsVisible = false;
                                                    dtoAddress.WordCountIsVisible = false;

                                                    var localDevice = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                    dtoAddress.LocalDeviceInfo = localDevice;
                                                    configPublishDto.VariableTypeAddress = new AddressInfoDto();
                                                    dtoAddress.Save(configPublishDto.VariableTypeAddress);
                                                }

                                                var addressDeviceSub = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                // The address's DeviceId is replaced by the local
                                                // device's id whenever they differ, whether the
                                                // address came from the file or was just created.
                                                if (addressDeviceSub.DeviceId != configPublishDto.VariableTypeAddress.DeviceId)
                                                {
                                                    configPublishDto.VariableTypeAddress.DeviceId = addressDeviceSub.DeviceId;
                                                }


                                                var VariableTypeAddressValue = JsonConvert.SerializeObject(configPublishDto.VariableTypeAddress);

                                                // PublishData is serialized and read back as
                                                // ConfigPublishVariableDto. This turns the file's
                                                // items into the stored type as new objects, so the
                                                // edits below do not touch item.Publish.
                                                var itemValue = JsonConvert.SerializeObject(item.Publish.PublishData);

                                                // publishTypeNameDir is a member, not a local. It is
                                                // cleared for each item and filled with each name
                                                // and its BinationTypeName; the first entry wins
                                                // when names repeat.
                                                publishTypeNameDir.Clear();
                                                foreach (var data in item.Publish.PublishData)
                                                {
                                                    if (!publishTypeNameDir.ContainsKey(data.Name))
                                                    {
                                                        publishTypeNameDir.Add(data.Name, data.BinationTypeName);
                                                    }
                                                }

                                                var publishItems = JsonConvert.DeserializeObject<List<ConfigPublishVariableDto>>(itemValue);
                                                // UpdatePublishId receives the list and the
                                                // connection id before the items are examined and
                                                // aligned.
                                                UpdatePublishId(publishItems, exportConfigId);

                                                foreach (var itemPub in publishItems)
                                                {
                                                    // Items with an empty Guid Id are skipped here and
                                                    // in the second pass. They stay in the stored JSON
                                                    // but get no usage rows.
                                                    if (itemPub.Id == Guid.Empty)
                                                    {
                                                        continue;
                                                    }

                                                    // VariableId is a string compared with
                                                    // TagId.ToString(), so "12" matches tag 12 but "012"
                                                    // does not, and the item then falls back to the name
                                                    // lookup.
                                                    if (itemPub.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                                                    {
                                                        //点关联数据统一
                                                        var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId.ToString() == itemPub.VariableId);

                                                        if (p == null)
                                                        {
                                                            p = MonitorPointInfo.FirstOrDefault((x) => x.Name == itemPub.TagName);
                                                            if (p == null)
                                                            {
                                                                // With neither id nor name found, the item keeps a
                                                                // VariableId of "0" and an empty name instead of
                                                                // being dropped.
                                                                itemPub.VariableId = "0";
                                                                itemPub.TagName = "";
                                                            }
                                                            else
                                                            {
                                                                itemPub.TagName = p.Name;
                                                                itemPub.VariableId = p.TagId.ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (p.Name != itemPub.TagName)
                                                            {
                                                                itemPub.TagName = p.Name;
                                                                itemPub.VariableId = p.TagId.ToString();
                                                            }
                                                            else
                                                            {
                                                                itemPub.TagName = itemPub.TagName;
                                                                itemPub.VariableId = itemPub.VariableId.ToString();
                                                            }
                                                        }
                                                    }

                                                    // Nested array entries are handed to
                                                    // GetPublishBinationTypeIdUpdaueMonitor. Count is
                                                    // read directly, so a null nested list throws into
                                                    // the inner catch.
                                                    if (itemPub.ConfigPublishArrarDataDto.Count > 0)
                                                    {
                                                        GetPublishBinationTypeIdUpdaueMonitor(itemPub.ConfigPublishArrarDataDto);
                                                    }
                                                }

                                                // Re-serialized after alignment; this JSON is what
                                                // the publish row stores.
                                                itemValue = JsonConvert.SerializeObject(publishItems);

                                                // The cache topic is trimmed and copied the same way
                                                // as the main topic.
                                                item.Publish.CacheTopic = item.Publish.CacheTopic.Trim();
                                                configPublishDto.CacheTopic = item.Publish.CacheTopic;
                                                configPublishDto.CacheVariableType = item.Publish.CacheVariableType;
                                                configPublishDto.CacheMaxStringLength = item.Publish.CacheMaxStringLength;
                                                configPublishDto.CacheVariableTypeAddress = item.Publish.CacheVariableTypeAddress;
                                                // The cache address gets the same default Word
                                                // address and the same local-device rewrite as the
                                                // main address.
                                                if (configPublishDto.CacheVariableTypeAddress == null)
                                                {
                                                    var dtoAddress = AddressInfo.CreateAsChild();
                                                    dtoAddress.AddressType = Address.AddressType.Word;
                                                    dtoAddress.AddressLabelIsVisible = false;
                                                    dtoAddress.DataTypeIsVisible = false;
                                                    dtoAddress.SpeedIsVisible = false;
                                                    dtoAddress.SysRegIsVisible = false;
                                                    dtoAddress.UseAddressReferenceIsVisible = false;
                                                    dtoAddress.UseStationReferenceIsVisible = false;
                                                    dtoAddress.WordCountIsVisible = false;

                                                    var localDevice = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                    dtoAddress.LocalDeviceInfo = localDevice;
                                                    configPublishDto.CacheVariableTypeAddress = new AddressInfoDto();
                                                    dtoAddress.Save(configPublishDto.CacheVariableTypeAddress);
                                                }

                                                var localDeviceInfo = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                if (localDeviceInfo.DeviceId != configPublishDto.CacheVariableTypeAddress.DeviceId)
                                                {
                                                    configPublishDto.CacheVariableTypeAddress.DeviceId = localDeviceInfo.DeviceId;
                                                }

                                                var cacheVariableTypeAddressValue = JsonConvert.SerializeObject(configPublishDto.CacheVariableTypeAddress);
                                                #endregion

                                                //发布数据
                                                IsdataSaveSeccess = DAL.IotMqttDAL.AddDataPublish(configPublishDto.DataConfigId, configPublishDto.ConfigId.ToString(), configPublishDto.ConnId.ToString(), configPublishDto.Topic, configPublishDto.VariablesCount, configPublishDto.IsRetain, itemValue, configPublishDto.JsonConfig, configPublishDto.VariableType.ToString(), configPublishDto.MaxStringLength, VariableTypeAddressValue, configPublishDto.CacheTopic, configPublishDto.CacheVariableType.ToString(), configPublishDto.CacheMaxStringLength, cacheVariableTypeAddressValue);
                                                // After a successful publish insert, its id is read
                                                // as the largest publish id and used as the publish
                                                // key of every usage row for this item.
                                                if (IsdataSaveSeccess)
                                                {
                                                    List<int> lstUseBinationTypeId = new List<int>();
                                                    List<string> lstUseMonitorPointId = new List<string>();
                                                    descCount = DAL.IotMqttDAL.GetIotMqttDataPublishMaxId();

                                                    // Second pass over the stored JSON. The matching
                                                    // runs again so the collected ids are the aligned
                                                    // ones; then each item's BinationTypeId and, for
                                                    // monitor items, its VariableId are collected, with
                                                    // nested arrays added through
                                                    // GetPublishBinationTypeId.
                                                    publishItems = JsonConvert.DeserializeObject<List<ConfigPublishVariableDto>>(itemValue);
                                                    foreach (var itemPub in publishItems)
                                                    {
                                                        if (itemPub.Id == Guid.Empty)
                                                        {
                                                            continue;
                                                        }

                                                        if (itemPub.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                                                        {
                                                            //点关联数据统一
                                                            var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId.ToString() == itemPub.VariableId);

                                                            if (p == null)
                                                            {
                                                                p = MonitorPointInfo.FirstOrDefault((x) => x.Name == itemPub.TagName);
                                                                if (p == null)
                                                                {
                                                                    itemPub.VariableId = "0";
                                                                    itemPub.TagName = "";
                                                                }
                                                                else
                                                                {
                                                                    itemPub.TagName = p.Name;
                                                                    itemPub.VariableId = p.TagId.ToString();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (p.Name != itemPub.TagName)
                                                                {
                                                                    itemPub.TagName = p.Name;
                                                                    itemPub.VariableId = p.TagId.ToString();
                                                                }
                                                                else
                                                                {
                                                                    itemPub.TagName = itemPub.TagName;
                                                                    itemPub.VariableId = itemPub.VariableId.ToString();
                                                                }
                                                            }
                                                        }


                                                        // Added for every non-skipped item, whatever its
                                                        // monitor type, so a plain item still contributes
                                                        // its bination type id.
                                                        lstUseBinationTypeId.Add(itemPub.BinationTypeId);
                                                        if (itemPub.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                                                        {
                                                            lstUseMonitorPointId.Add(itemPub.VariableId);
                                                        }
                                                        if (itemPub.ConfigPublishArrarDataDto.Count > 0)
                                                        {
                                                            GetPublishBinationTypeId(itemPub.ConfigPublishArrarDataDto, lstUseBinationTypeId, lstUseMonitorPointId);
                                                        }
                                                    }


                                                    // The lists are not de-duplicated, so a type used by
                                                    // three variables is passed three times. Publish
                                                    // rows pass descCount third and 0 fourth, the
                                                    // reverse of the subscribe call.
                                                    foreach (var itemBinationId in lstUseBinationTypeId)
                                                    {
                                                        if (descCount != 0)
                                                        {
                                                            DAL.IotMqttDAL.AddBinationTypeUse(itemBinationId, maxDataInfo, descCount, 0);
                                                        }
                                                    }

                                                    // Convert.ToInt32 turns VariableId into a number, so
                                                    // non-numeric text throws into the inner catch. A
                                                    // use row is added only when a monitor point with
                                                    // that id can be read, and publish rows pass -1 in
                                                    // the fourth position.
                                                    foreach (var itemMonitorPointId in lstUseMonitorPointId)
                                                    {
                                                        if (descCount != 0)
                                                        {
                                                            if (DAL.IotMqttDAL.GetIotMqttMonitorPointById(Convert.ToInt32(itemMonitorPointId)).Rows.Count > 0)
                                                            {
                                                                DAL.IotMqttDAL.AddMonitorPointUse(itemMonitorPointId, maxDataInfo, descCount, -1);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else if (IsdataSaveSeccess)
                                            {
                                                #region 组织订阅基础数据
                                                // Subscription rows are built like publish rows: new
                                                // SubscribeId, the configuration's ConfigId and
                                                // ConnId, and the trimmed topic. Unlike the publish
                                                // path, JsonConfig is taken from the file.
                                                ConfigSubscribeDto configSubscribeDto = new ConfigSubscribeDto();
                                                configSubscribeDto.DataConfigId = maxDataInfo;
                                                configSubscribeDto.SubscribeId = Guid.NewGuid();
                                                configSubscribeDto.ConfigId = dataConfigureDto.ConfigId;
                                                configSubscribeDto.ConnId = dataConfigureDto.ConnId;
                                                item.Subscribe.Topic = item.Subscribe.Topic.Trim();
                                                configSubscribeDto.Topic = item.Subscribe.Topic;
                                                configSubscribeDto.JsonConfig = item.Subscribe.JsonConfig;
                                                configSubscribeDto.VariablesCount = item.Subscribe.VariablesCount;
                                                configSubscribeDto.VariableType = item.Subscribe.VariableType;
                                                configSubscribeDto.MaxStringLength = item.Subscribe.MaxStringLength;
                                                configSubscribeDto.VariableTypeAddress = item.Subscribe.VariableTypeAddress;
                                                // Missing addresses get the same default Word
                                                // address bound to the local device as on the
                                                // publish side.
                                                if (configSubscribeDto.VariableTypeAddress == null)
                                                {
                                                    var dtoAddress = AddressInfo.CreateAsChild();
                                                    dtoAddress.AddressType = Address.AddressType.Word;
                                                    dtoAddress.AddressLabelIsVisible = false;
                                                    dtoAddress.DataTypeIsVisible = false;
                                                    dtoAddress.SpeedIsVisible = false;
                                                    dtoAddress.SysRegIsVisible = false;
                                                    dtoAddress.UseAddressReferenceIsVisible = false;
                                                    dtoAddress.UseStationReferenceIsVisible = false;
                                                    dtoAddress.WordCountIsVisible = false;

                                                    var localDevice = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                    dtoAddress.LocalDeviceInfo = localDevice;
                                                    configSubscribeDto.VariableTypeAddress = new AddressInfoDto();
                                                    dtoAddress.Save(configSubscribeDto.VariableTypeAddress);
                                                }

                                                // The address's DeviceId is replaced by the local
                                                // device's id whenever they differ.
                                                var addressDeviceSub = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                if (addressDeviceSub.DeviceId != configSubscribeDto.VariableTypeAddress.DeviceId)
                                                {
                                                    configSubscribeDto.VariableTypeAddress.DeviceId = addressDeviceSub.DeviceId;
                                                }

                                                var VariableTypeAddressValue = JsonConvert.SerializeObject(configSubscribeDto.VariableTypeAddress);

                                                // SubscribeData is serialized and read back as
                                                // ConfigSubscribeVariableDto, giving new objects
                                                // that the alignment below can change without
                                                // touching item.Subscribe.
                                                var itemValue = JsonConvert.SerializeObject(item.Subscribe.SubscribeData);

                                                // SubscribeTypeNameDir is rebuilt for each item in
                                                // the same first-name-wins way as the publish map.
                                                SubscribeTypeNameDir.Clear();
                                                foreach (var data in item.Subscribe.SubscribeData)
                                                {
                                                    if (!SubscribeTypeNameDir.ContainsKey(data.Name))
                                                    {
                                                        SubscribeTypeNameDir.Add(data.Name, data.BinationTypeName);
                                                    }
                                                }

                                                var publishItems = JsonConvert.DeserializeObject<List<ConfigSubscribeVariableDto>>(itemValue);

                                                // UpdateSubscribeId receives the list and connection
                                                // id before alignment, as on the publish side.
                                                UpdateSubscribeId(publishItems, exportConfigId);

                                                foreach (var subscribeitem in publishItems)
                                                {
                                                    if (subscribeitem.Id == Guid.Empty)
                                                    {
                                                        continue;
                                                    }

                                                    // MQTT names are trimmed on the copy, so the stored
                                                    // JSON carries the trimmed names.
                                                    subscribeitem.MQTTName = subscribeitem.MQTTName.Trim();

                                                    // Same id-then-name matching against monitor points;
                                                    // an item found nowhere keeps VariableId "0" and an
                                                    // empty name.
                                                    if (subscribeitem.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                                                    {
                                                        //点关联数据统一
                                                        var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId.ToString() == subscribeitem.VariableId);

                                                        if (p == null)
                                                        {
                                                            p = MonitorPointInfo.FirstOrDefault((x) => x.Name == subscribeitem.TagName);
                                                            if (p == null)
                                                            {
                                                                subscribeitem.VariableId = "0";
                                                                subscribeitem.TagName = "";
                                                            }
                                                            else
                                                            {
                                                                subscribeitem.TagName = p.Name;
                                                                subscribeitem.VariableId = p.TagId.ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (p.Name != subscribeitem.TagName)
                                                            {
                                                                subscribeitem.TagName = p.Name;
                                                                subscribeitem.VariableId = p.TagId.ToString();
                                                            }
                                                        }
                                                    }


                                                    // Nested subscribe arrays go to
                                                    // GetSubscribeBinationTypeIdUpdateMonitor; a null
                                                    // nested list throws on Count.
                                                    if (subscribeitem.ConfigSubscribeArrarDataDto.Count > 0)
                                                    {
                                                        GetSubscribeBinationTypeIdUpdateMonitor(subscribeitem.ConfigSubscribeArrarDataDto);
                                                    }
                                                }

                                                // This aligned JSON is what the subscribe row
                                                // stores.
                                                itemValue = JsonConvert.SerializeObject(publishItems);

                                                // The cache topic, type, length and address are
                                                // copied the same way as on the publish side.
                                                item.Subscribe.CacheTopic = item.Subscribe.CacheTopic.Trim();
                                                configSubscribeDto.CacheTopic = item.Subscribe.CacheTopic;
                                                configSubscribeDto.CacheVariableType = item.Subscribe.CacheVariableType;
                                                configSubscribeDto.CacheMaxStringLength = item.Subscribe.CacheMaxStringLength;
                                                configSubscribeDto.CacheVariableTypeAddress = item.Subscribe.CacheVariableTypeAddress;
                                                if (configSubscribeDto.CacheVariableTypeAddress == null)
                                                {
                                                    var dtoAddress = AddressInfo.CreateAsChild();
                                                    dtoAddress.AddressType = Address.AddressType.Word;
                                                    dtoAddress.AddressLabelIsVisible = false;
                                                    dtoAddress.DataTypeIsVisible = false;
                                                    dtoAddress.SpeedIsVisible = false;
                                                    dtoAddress.SysRegIsVisible = false;
                                                    dtoAddress.UseAddressReferenceIsVisible = false;
                                                    dtoAddress.UseStationReferenceIsVisible = false;
                                                    dtoAddress.WordCountIsVisible = false;

                                                    var localDevice = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                    dtoAddress.LocalDeviceInfo = localDevice;
                                                    configSubscribeDto.CacheVariableTypeAddress = new AddressInfoDto();
                                                    dtoAddress.Save(configSubscribeDto.CacheVariableTypeAddress);
                                                }

                                                var localDeviceInfo = Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                                                if (localDeviceInfo.DeviceId != configSubscribeDto.CacheVariableTypeAddress.DeviceId)
                                                {
                                                    configSubscribeDto.CacheVariableTypeAddress.DeviceId = localDeviceInfo.DeviceId;
                                                }
                                                var cacheVariableTypeAddressValue = JsonConvert.SerializeObject(configSubscribeDto.CacheVariableTypeAddress);

                                                #endregion

                                                //订阅数据
                                                IsdataSaveSeccess = DAL.IotMqttDAL.AddDataSubscribe(configSubscribeDto.DataConfigId, configSubscribeDto.ConfigId.ToString(), configSubscribeDto.ConnId.ToString(), configSubscribeDto.Topic, configSubscribeDto.VariablesCount, itemValue, configSubscribeDto.JsonConfig, configSubscribeDto.VariableType.ToString(), configSubscribeDto.MaxStringLength, VariableTypeAddressValue, configSubscribeDto.CacheTopic, configSubscribeDto.CacheVariableType.ToString(), configSubscribeDto.CacheMaxStringLength, cacheVariableTypeAddressValue);
                                                // After a successful subscribe insert, descCount
                                                // becomes the largest subscribe id and keys the
                                                // usage rows of this item.
                                                if (IsdataSaveSeccess)
                                                {
                                                    List<int> lstSubscribeUseBinationTypeId = new List<int>();
                                                    List<string> lstSubscribeUseMonitorPointId = new List<string>();
                                                    descCount = DAL.IotMqttDAL.GetIotMqttDataSubscribeMaxId();

                                                    // Second pass over the stored JSON, collecting
                                                    // bination type ids for every non-skipped item and
                                                    // variable ids for monitor items, nested arrays
                                                    // included.
                                                    publishItems = JsonConvert.DeserializeObject<List<ConfigSubscribeVariableDto>>(itemValue);

                                                    foreach (var subscribeitem in publishItems)
                                                    {
                                                        if (subscribeitem.Id == Guid.Empty)
                                                        {
                                                            continue;
                                                        }

                                                        if (subscribeitem.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                                                        {
                                                            //点关联数据统一
                                                            var p = MonitorPointInfo.FirstOrDefault((x) => x.TagId.ToString() == subscribeitem.VariableId);

                                                            if (p == null)
                                                            {
                                                                p = MonitorPointInfo.FirstOrDefault((x) => x.Name == subscribeitem.TagName);
                                                                if (p == null)
                                                                {
                                                                    subscribeitem.VariableId = "0";
                                                                    subscribeitem.TagName = "";
                                                                }
                                                                else
                                                                {
                                                                    subscribeitem.TagName = p.Name;
                                                                    subscribeitem.VariableId = p.TagId.ToString();
                                                                }
                                                            }
                                                            else
                                                            {
                                                                if (p.Name != subscribeitem.TagName)
                                                                {
                                                                    subscribeitem.TagName = p.Name;
                                                                    subscribeitem.VariableId = p.TagId.ToString();
                                                                }
                                                            }
                                                        }

                                                        lstSubscribeUseBinationTypeId.Add(subscribeitem.BinationTypeId);
                                                        if (subscribeitem.MoniInterTypeDto == MonitorInternalTypeDto.Monitor)
                                                        {
                                                            lstSubscribeUseMonitorPointId.Add(subscribeitem.VariableId);
                                                        }

                                                        
                                                        if (subscribeitem.ConfigSubscribeArrarDataDto.Count > 0)
                                                        {
                                                            GetSubscribeBinationTypeId(subscribeitem.ConfigSubscribeArrarDataDto, lstSubscribeUseBinationTypeId, lstSubscribeUseMonitorPointId);
                                                        }
                                                    }


                                                    // Subscribe rows pass 0 third and descCount fourth,
                                                    // so the use is tied to the subscription rather than
                                                    // to a publish row.
                                                    foreach (var itemBinationId in lstSubscribeUseBinationTypeId)
                                                    {
                                                        if (descCount != 0)
                                                        {
                                                            DAL.IotMqttDAL.AddBinationTypeUse(itemBinationId, maxDataInfo, 0, descCount);
                                                        }
                                                    }

                                                    // As on the publish side, each collected id is
                                                    // converted with Convert.ToInt32, and a row is added
                                                    // only if that monitor point exists.
                                                    foreach (var itemMonitorPointId in lstSubscribeUseMonitorPointId)
                                                    {
                                                        if (descCount != 0)
                                                        {
                                                            if (DAL.IotMqttDAL.GetIotMqttMonitorPointById(Convert.ToInt32(itemMonitorPointId)).Rows.Count > 0)
                                                            {
                                                                // -1 fills the publish position for
                                                                // subscription-side monitor point use.
                                                                DAL.IotMqttDAL.AddMonitorPointUse(itemMonitorPointId, maxDataInfo, -1, descCount);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            #endregion
                                        }

                                        #endregion

                                        // Set once every item has been processed, whatever each
                                        // individual save returned; a failed publish or subscribe
                                        // insert does not stop the import.
                                        importState = true;
                                    }
                                    else
                                    {
                                        // Reached when the stored connection cannot be read back
                                        // by exportConfigId; the connection row stays, but no data
                                        // configuration is imported.
                                        string captionssss = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                                        MessageBox.Show(Fs.StringParser.Parse("${res:iotmqtt.No.data.imported.data.connection.ID.does.not.exist}"), captionssss);
                                        return;
                                    }
                                }
                                #endregion
                                #endregion
                            }
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the read-and-store block lands here with the file-read
                        // message followed by the exception text. The return skips the recompile
                        // flag and the refresh, and no step here removes rows already written.
                        string captionsfdds = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                        MessageBox.Show((Fs.StringParser.Parse("${res:iotmqtt.System.exception.failed.to.read.file}") + ex.Message), captionsfdds);
                        return;
                    }

                    // Marks the project for a recompile. It is reached only when the
                    // read-and-store block ran to its end, which also means importState is true.
                    FenviDor.Project.FsProjectService.IsRecompileBuild = true;
                }

                #region 导入数据配置后，页面显示数据
                // Success refresh: the select-all checkbox is reset, the model reloaded and the
                // earlier connection snapshot restored before the last data configuration is
                // selected.
                if (importState)
                {
                    //设置全选复选框状态
                    IsIsCheckedSelectAll = false;
                    // LodingInit runs before RestoreInitial, so the snapshot taken before the
                    // import is applied to the reloaded data rather than to the stale list.
                    LodingInit();
                    RestoreInitial(before);
                    // Selects the last data configuration in the reloaded list, or null when the
                    // list is empty.
                    DataConfigureSelectedItem = Model.DataConfigure.LastOrDefault();
                    // The delete and update enable properties are re-raised so bound buttons
                    // follow the new selection.
                    NotifyOfPropertyChange(() => IsDataConfigDelEnabled);
                    NotifyOfPropertyChange(() => IsDataConfigUpdEnabled);
                    string captionssxxxxx = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    // The success message is shown before the enable-set flags are saved, so a
                    // failure in that step is reported after it by the outer handler.
                    MessageBox.Show(ICSharpCode.Core.StringParser.Parse("${res:TextLibrary_Import_Successful}"), captionssxxxxx);

                    // The imported connection is looked up by exportConfigId in the reloaded list,
                    // given the file's IsEnableSetConn and saved. If no entry has that id,
                    // configure is null and the next line throws into the outer handler.
                    var configure = Model.ConfigureConnection.FirstOrDefault(x => x.Id == exportConfigId);
                    configure.ConnectionConfigNormal.IsEnableSetConn = mqttInfo.ConnectionConfigNormal.IsEnableSetConn;
                    UpdateConfigConnection(exportConfigId, configure);

                    //保存其他连接配置
                    foreach (var item in Model.ConfigureConnection)
                    {
                        // Each other saved connection (Id not 0) that has the flag is cleared and
                        // saved, whether or not the imported one has it. Afterwards no connection
                        // other than the imported one keeps the flag.
                        if (0 != item.Id && configure.Id != item.Id && item.ConnectionConfigNormal.IsEnableSetConn)
                        {
                            item.ConnectionConfigNormal.IsEnableSetConn = false;
                            UpdateConfigConnection(item.Id, item);
                        }
                    }
                }
                else
                {
                    // Reached when the dialog block was skipped, for example on Cancel with no
                    // file name; every other early exit above has already returned with its own
                    // message.
                    string verifyField = StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                    System.Windows.MessageBox.Show(StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}"), verifyField);
                }
                #endregion
            }
            catch (Exception error)
            {
                // Outer handler for anything outside the read-and-store block, including the
                // dialog, the snapshot and the final refresh. It shows the generic system-error
                // text followed by the exception message.
                string captionsex = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}");
                MessageBox.Show(Fs.StringParser.Parse("${res:iotmqtt.System.error.please.try.again.later}") + error.Message, captionsex);
                return;
            }
        }
    }
}//end
