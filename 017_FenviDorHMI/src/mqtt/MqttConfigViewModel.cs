/*
 * Edits the MQTT configuration. When the object is built, a saved configuration file is loaded
 * into a MqttConfigInfo model, and on initialization two child view models are activated side by
 * side, each bound to one child of that same model. Ok saves the model back to the file. Import
 * reads connection and monitor-point JSON files from a chosen folder and replaces the matching
 * model children and their view models. Export first runs Valid, which checks rules and point
 * addresses and also creates the binary export helper that the rest of Export uses; it then saves
 * the file and writes JSON and binary files into a config subfolder.
 */
using Caliburn.Micro;
using IoC = Caliburn.Micro.IoC;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.HMIWizard;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.ImportExport;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Mqtt;
using FenviDor.Hmi.Mqtt;
using FenviDor.Hmi.Mqtt.JsonData;
using FenviDor.Mqtt;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Forms;
using DataType = FenviDor.Hmi.Models.Mqtt.DataType;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.mqtt
{
    /// <summary>
    /// <see cref="MqttConfigView"/> 的视图模型。
    /// </summary>
    public sealed class MqttConfigViewModel : ConductorWithModel<object,MqttConfigInfo>.Collection.AllActive
    {
        /// <summary>
        /// The path is relative, so File.Exists and the save calls resolve it against the process's
        /// current directory; Load reads it, and both Ok and Export write it.
        /// </summary>
        public const string FileName = @"HMI\System\MqttConfigInfo.cfg";

        //硬件文件名
        public const string MqttConnectFileName = "mqttconfig.json";
        /// <summary>
        /// Import looks only for the two JSON names; Export writes every name here, but the four
        /// binary files only when the connection has an MqttId.
        /// </summary>
        public const string MqttMonitorListFileName = "monitor.json";
        public const string PortIndexFileName = "PortIndex";
        public const string ItemsDatFileName = "items.dat";
        public const string StrItemsFileName = "items.str";
        public const string AlarmItemsFileName = "alarm.dat";
        private readonly IDependencyResolver _resolver;
        private MqttConnectViewModel _mqttConnectView;

        public MqttConnectViewModel MqttConnectView
        {
            get { return _mqttConnectView; }
            set
            {
                // An unchanged assignment raises no notification, while a new child view model set
                // by Import does, so the bound view switches to it.
                if (Equals(value, _mqttConnectView))
                {
                    return;
                }
                _mqttConnectView = value;
                NotifyOfPropertyChange(() => MqttConnectView);
            }
        }

        private MqttMonitorPointListViewModel _mqttMonitorPointView;

        public MqttMonitorPointListViewModel MqttMonitorPointView
        {
            get { return _mqttMonitorPointView; }
            set {
                if (Equals(value, _mqttMonitorPointView))
                {
                    return;
                }

                _mqttMonitorPointView = value;
                NotifyOfPropertyChange(() => MqttMonitorPointView);
            }
        }
        /// <summary>
        /// 初始化 <see cref="MqttConfigViewModel"/> 类的新实例。
        /// </summary>
        /// <param name="resolver">当前依赖解析器。</param>
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> 为 null。</exception>
        public MqttConfigViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
            DisplayName = FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.Setting}");
            // Loading in the constructor guarantees Model is set before OnInitialize hands its
            // children to the child view models.
            Load();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            
                // Each child view model gets the very child object held by Model, so edits made in
                // the view go straight into Model and later reach Ok and Export.
                MqttConnectView = _resolver.Resolve<MqttConnectViewModel>();
                MqttConnectView.Model = Model.MqttConnect;
                ActivateItem(MqttConnectView);

            MqttMonitorPointView = _resolver.Resolve<MqttMonitorPointListViewModel>();
            MqttMonitorPointView.Model = Model.MqttMonitorPointList;
            ActivateItem(MqttMonitorPointView);
        }

        #region Model & Validate

        /// <summary>
        /// 加载当前 MQTT 服务端配置模型。
        /// </summary>
        public void Load()
        {
            if (File.Exists(FileName))
            {
                try
                {
                    // A read or parse failure only shows a message, and Model keeps whatever value
                    // it had before, or starts from the default model when it had none.
                    var dto = DataContractSerializerHelper.LoadDto<MqttConfigDto>(FileName);
                    Model = _resolver.Resolve<MqttConfigInfo>()
                        .Load(new MqttConfigData(dto));
                    Model.MqttConnect.CheckRules();
                }
                catch
                {
                    ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.FileError}"));
                }
            }
            // The default has an empty monitor-point list, so IsValid stays false until at least
            // one point is added.
            if (Model == null)
            {
                Model = _resolver.Resolve<MqttConfigInfo>()
                        .Load(new MqttConfigData()
                        {
                            MqttConnect = new MqttConnectData(MqttConnectDto.Default()),
                            MqttMonitorPointList = new MqttMonitorPointDataList()
                           
                        });
            }
        }

        protected override void ModelOnChildChanged(object sender, ChildChangedEventArgs e)
        {
            base.ModelOnChildChanged(sender, e);
            // Child edits can change validity, so IsValid is re-announced to anything bound to it.
            NotifyOfPropertyChange(()=>IsValid);
        }

        /// <summary>
        /// Valid rules alone are not enough; with zero monitor points this is false.
        /// </summary>
        public bool IsValid => Model.IsValid && Model.MqttMonitorPointList.Count > 0;

        #endregion

        #region Commands

        /// <summary>
        /// 保存配置并退出服务器配置窗口。
        /// </summary>
        public void Ok()
        {
            // Model.Data is converted to a DTO and written over the local configuration file
            // before the window closes.
            DataContractSerializerHelper.SaveDto<MqttConfigDto>(Model.Data.SaveTo(), FileName);
            TryClose(true);
        }

        /// <summary>
        /// 取消编辑和退出服务器配置窗口。
        /// </summary>
        public void Cancel()
        {
            // Nothing is written to the file, but edits already made to Model stay in memory.
            TryClose(true);
        }

        public void Import()
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    var appxFiles = Directory.GetFiles(folderDialog.SelectedPath, "*.json");
                    // The folder is rejected only when neither JSON file is present; if just one
                    // exists, only that part of the model is replaced.
                    if (appxFiles.All(p=>p.Split('\\').Last()!= MqttConnectFileName) && appxFiles.All(p => p.Split('\\').Last() != MqttMonitorListFileName))
                    {
                        ShowMessage(StringParser.Parse("${res:Hmi.Mqtt.ImportError}"));
                        return;
                    }
                    else
                    {
                        try
                        {
                            // File names are compared on the text after the last backslash, so the
                            // match is exact and case-sensitive.
                            foreach (var file in appxFiles)
                            {
                                var s = file.Split('\\').Last();
                                if (s == MqttConnectFileName)
                                {
                                    ImportConnectFile(file);
                                }
                                else if (s == MqttMonitorListFileName)
                                {
                                    ImportMonitorPointFile(file);
                                }
                            }
                        }
                        catch
                        {
                            // A failing file stops the loop, but a file imported before it has
                            // already replaced its part of Model.
                            ShowMessage(StringParser.Parse("${res:Hmi.Mqtt.ImportError}"));
                            return;
                        }
                    }

                    ShowMessage(StringParser.Parse("${res:Hmi.Mqtt.ImportSuccess}"));
                }
            }
        }

        /// <summary>
        /// The imported connection data becomes a new child of Model, so a new view model is
        /// resolved and bound to it, because the old one still points at the replaced object.
        /// </summary>
        void ImportConnectFile(string fileName)
        {
            var text = File.ReadAllText(fileName);
            var mqttConnectJson = JsonConvert.DeserializeObject<MqttConnectJson>(text);
            var mqttConnectData = mqttConnectJson.LoaData();
            var mqttConnectInfo = _resolver.Resolve<MqttConnectInfo>()
                           .Load(mqttConnectData);
            Model.MqttConnect = mqttConnectInfo;

            MqttConnectView = _resolver.Resolve<MqttConnectViewModel>();
            MqttConnectView.Model = Model.MqttConnect;
            ActivateItem(MqttConnectView);
        }

        void ImportMonitorPointFile(string fileName)
        {
            var text = File.ReadAllText(fileName);
            // A JSON value of null gives a null list, and the foreach then throws; Import catches
            // that and reports an import error.
            var mqttMonitorPointJson = JsonConvert.DeserializeObject<List<MqttMonitorPointJson>>(text);
            var data = new MqttMonitorPointDataList();
            foreach (var item in mqttMonitorPointJson)
            {
                var point = new MqttMonitorPointData();
                point.Name = item.Name;
                // Numeric codes are cast straight to the enums, and Frac becomes DecimalBit, so
                // the JSON numbers must use the same values as DataType and ReadAndWriteType.
                point.DataType = (DataType)item.DataType;
                point.DecimalBit = item.Frac;
                point.IsReadAndWrite = (ReadAndWriteType)item.Rw;
                data.Add(point);
            }
            var mqttMonitorPointInfoList = _resolver.Resolve<MqttMonitorPointInfoList>()
                .Load(data);

            Model.MqttMonitorPointList = mqttMonitorPointInfoList;
            MqttMonitorPointView = _resolver.Resolve<MqttMonitorPointListViewModel>();
            MqttMonitorPointView.Model = Model.MqttMonitorPointList;
            ActivateItem(MqttMonitorPointView);
        }

        /// <summary>
        /// Set only inside Valid, which Export calls first, and then used by the binary export
        /// steps.
        /// </summary>
        private BinFileExportHelper _binHelper;
        #region Export

        public void Export()
        {
            if (!Valid())
            {
                return;
            }

            var mqttConnectJson = new MqttConnectJson(Model.MqttConnect.Data);
          
            var conTostr = JsonConvert.SerializeObject(mqttConnectJson);

            var list = new List<MqttMonitorPointJson>();
            // The index starts at int.MinValue and rises by one per point, so with three points
            // they get int.MinValue, int.MinValue + 1 and int.MinValue + 2.
            int index = int.MinValue;
            for (int i = 0; i < Model.MqttMonitorPointList.Count; i++)
            {
                list.Add(new MqttMonitorPointJson(Model.MqttMonitorPointList[i].Data, index));
                index++;
            }

            var strtoMonitorPointList = JsonConvert.SerializeObject(list);

            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    // Output always goes to a config subfolder of the chosen folder, which is
                    // created when it is missing.
                    var path = folderDialog.SelectedPath + "\\config\\";
                    if(!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    // If any of these five files already exists, the user must confirm with OK or
                    // the export stops before anything is written.
                    if(File.Exists(path + MqttConnectFileName) || File.Exists(path + MqttMonitorListFileName)
                        || File.Exists(path + PortIndexFileName) || File.Exists(path + ItemsDatFileName) || File.Exists(path + StrItemsFileName))
                    {
                        if(MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FileFolder_FileExsit}"), ICSharpCode.Core.StringParser.Parse("${res:操作确认}"),MessageBoxButton.OKCancel,
                           MessageBoxImage.Warning) != MessageBoxResult.OK)
                        {
                            return;
                        }
                    }
                    using (IProgressMonitor progressMonitor = AsynchronousWaitDialog.ShowWaitDialog("正在导出..."))
                    {
                        progressMonitor.Progress = 0;

                        // Export also saves the local configuration file, so exporting has the
                        // same effect as Ok on the stored settings.
                        DataContractSerializerHelper.SaveDto<MqttConfigDto>(Model.Data.SaveTo(), FileName);

                        var localFilePath = path + MqttConnectFileName;
                        File.WriteAllText(localFilePath, conTostr);
                        progressMonitor.Progress = 0.1;

                        localFilePath = path + MqttMonitorListFileName;
                        File.WriteAllText(localFilePath, strtoMonitorPointList);
                        progressMonitor.Progress = 0.2;

                        // Without an MqttId, only the two JSON files and the local configuration
                        // are written, and progress jumps from 0.2 to 0.6 and then to 1.
                        if (Model.MqttConnect.MqttId.HasValue)
                        {
                            _binHelper.ExportCon(path,Model.MqttMonitorPointList,Model.MqttConnect.MqttId.Value);
                        }
                        progressMonitor.Progress = 0.6;

                        localFilePath = path + PortIndexFileName;
                        if (Model.MqttConnect.MqttId.HasValue)
                        {
                            _binHelper.ExportPortIndex(localFilePath, Model.MqttMonitorPointList, Model.MqttConnect.MqttId.Value);
                            progressMonitor.Progress = 0.7;

                            localFilePath = path + ItemsDatFileName;
                            _binHelper.ExportItemsDat(localFilePath, Model.MqttMonitorPointList);
                            progressMonitor.Progress = 0.8;

                            localFilePath = path + StrItemsFileName;
                            _binHelper.ExportItemsStr(localFilePath);

                            localFilePath = path + AlarmItemsFileName;
                            _binHelper.ExportAlarmDat(localFilePath, Model.MqttConnect.MqttId.Value);
                        }

                        progressMonitor.Progress = 1;
                    }
                    
                    ShowMessage("导出成功");
                }
            }
        }

        /// <summary>
        /// 验证输入的内容
        /// </summary>
        public bool Valid()
        {
            // Rules are checked again first so that Model.IsValid reflects the current connection
            // values.
            Model.MqttConnect.CheckRules();
            if (!Model.IsValid)
            {
                return false;
            }

            // A fresh helper is made on every validation, so Export always works with the one
            // created by its own Valid call.
            _binHelper = new BinFileExportHelper();
            var hmiinfos = FsProjectService.CurrentProject.HMIInfo.EthernetConnectionInfo.InternetPLCInfos;
            foreach (var address in Model.MqttMonitorPointList.Select(p => p.Address))
            {
                var type = _binHelper.GetDeviceType(address.Data);
                // Every point's address must belong to an Internet PLC, COM or local device; the
                // first point that does not shows a message, and validation ends there.
                if (type != DeviceType.InternetPLC && type != DeviceType.COM
                    && type != DeviceType.Local )
                {
                    ShowMessage(StringParser.Parse("${res:Hmi.Mqtt.AddressTip}"));
                    return false;
                }
                else
                {
                    // An Ethernet PLC whose DeviceId matches the address must use a fixed IP, a
                    // constant port and no address station; when no PLC matches, the point passes.
                    var hmiinfo = hmiinfos.FirstOrDefault(p => p.DeviceId == _binHelper.GetDeviceId(address.Data));
                    if (hmiinfo != null)
                    {
                        if (hmiinfo.IPAddressInputInfo.Type != IPAddressInputType.Fixed || hmiinfo.IPPort.Type != NumberType.Constant 
                            || hmiinfo.UseAddressStation)
                        {
                            ShowMessage(StringParser.Parse("${res:Hmi.Mqtt.IpTip}"));
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 弹出框
        /// </summary>
        void ShowMessage(string msg)
        {
            // The window manager comes from Caliburn's IoC service locator and shows the text
            // modally in the import/export message box.
            var windowManager = IoC.Get<IWindowManager>();
            var messageBoxViewModel = new ImportExportMessageBoxViewModel(new List<string> { msg });

            windowManager.ShowDialog(messageBoxViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
        #endregion

        #endregion
    }
}
