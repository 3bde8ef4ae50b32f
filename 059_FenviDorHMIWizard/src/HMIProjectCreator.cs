/*
 * Builds a new HMI project folder for the wizard. It either extracts a device-specific zipped
 * template or, when no template file exists, writes the wizard's connection settings and an empty
 * project. Create makes the folder and calls SearchTpl, which picks a template path through
 * GetTemplateFileName and branches to HasTpl or UnHasTpl; Create then passes the project file path
 * to each registered create handler. In the template branch, OEM builds also patch the splash
 * screen and extract an OEM archive over the project before the project file is renamed. The
 * template's connection devices are merged into the wizard's settings before both are saved. An
 * IOException while building shows the error, deletes the project folder and yields null.
 */
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.HMI.SplashScreen;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Utility;
using ICSharpCode.SharpZipLib.Zip;
using IoCResolver = Torvoto.Infrastructure.IoC;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using FileName = Torvoto.FileName;
using DirectoryName = Torvoto.DirectoryName;

namespace FenviDor.HMIWizard
{
    internal class HMIProjectCreator
    {
        private readonly IFileSystem _fileSystem;
        private readonly IMessageService _messageService;
        private readonly IDeviceConfigurationService _deviceConfiguration;
        private readonly IProductInformation _productInformation;
        private readonly ICultureOptions _cultureOptions;
        /// <summary>
        /// Each handler receives the finished project file path once every file has been written,
        /// in the enumeration order of the injected sequence.
        /// </summary>
        private readonly IEnumerable<IHmiProjectCreateHandler> _projectCreateHandlers;
        private readonly ILoggingService _loggingService;
        
        /// <summary>
        /// Resolved one level above the application base directory, under data\dataTypes.
        /// LoadXmlOemName reads it to decide which OEM ids get extra folders deleted before their
        /// archive is extracted.
        /// </summary>
        private static readonly string OemNameRemoveTempleteCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\data\\dataTypes\\OemNameRemove.cfg");

        /// <summary>
        /// Every dependency is required: a null argument throws ArgumentNullException naming that
        /// parameter before any field is assigned.
        /// </summary>
        public HMIProjectCreator(
            [NotNull] IFileSystem fileSystem,
            [NotNull] IMessageService messageService,
            [NotNull] IDeviceConfigurationService deviceConfiguration,
            [NotNull] IProductInformation productInformation,
            [NotNull] ICultureOptions cultureOptions,
            [NotNull] IEnumerable<IHmiProjectCreateHandler> projectCreateHandlers,
            [NotNull] ILoggingService loggingService)
        {
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }
            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }
            if (deviceConfiguration == null)
            {
                throw new ArgumentNullException("deviceConfiguration");
            }
            if (productInformation == null)
            {
                throw new ArgumentNullException("productInformation");
            }
            if (cultureOptions == null)
            {
                throw new ArgumentNullException("cultureOptions");
            }
            if (projectCreateHandlers == null)
            {
                throw new ArgumentNullException("projectCreateHandlers");
            }
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }
            
            _fileSystem = fileSystem;
            _messageService = messageService;
            _deviceConfiguration = deviceConfiguration;
            _productInformation = productInformation;
            _cultureOptions = cultureOptions;
            _projectCreateHandlers = projectCreateHandlers;
            _loggingService = loggingService;
        }

        /// <summary>
        /// Creates project.
        /// </summary>
        /// <param name="projectDir">The directory that all projects located.</param>
        /// <param name="projectName">Name of project and all files.</param>
        /// <param name="projectInfo">The HMI project info.</param>
        /// <returns>The project file path.</returns>
        public string Create(string projectDir, string projectName, HMIProjectInfo projectInfo,ConfigStepEnum currentStep)
        {
            // For projectDir C:\Work and projectName Line1, projectPath is C:\Work\Line1, hmiPath
            // is C:\Work\Line1\HMI\System and systemPath is
            // C:\Work\Line1\HMI\System\ConnectInfo.cfg.
            var projectPath = new DirectoryName(Path.Combine(projectDir, projectName));
            string systemPath = Path.Combine(projectPath, @"HMI\System\ConnectInfo.cfg");
            string hmiPath = Path.Combine(projectPath, @"HMI\System");
            try
            {
                // If the root folder cannot be created, the error is shown and null is returned;
                // no deletion is attempted at this stage.
                if (!_fileSystem.DirectoryExists(projectPath))
                {
                    _fileSystem.CreateDirectory(projectPath);
                }
            }
            catch (IOException e)
            {
                _messageService.ShowHandledException(e);
                return null;
            }

            try
            {
                // Handlers run only after the whole project is on disk. An IOException thrown by a
                // handler also lands in the catch below, so the folder is removed there as well.
                SearchTpl(projectInfo, projectPath, systemPath, hmiPath, projectName,currentStep);
                var projectFileName = HmiPathManager.GetProjectFileName(projectPath, projectName);

                foreach (var createHandler in _projectCreateHandlers)
                {
                    createHandler.ProjectCreated(projectFileName);
                }

                return projectFileName;
            }
            catch (IOException e)
            {
                // Only IOException is caught here; any other exception type propagates to the
                // caller and leaves the partly built folder in place.
                _messageService.ShowHandledException(e);

                try
                {
                    // Cleanup is best effort: an IOException from the recursive delete is
                    // swallowed, so the caller still receives null.
                    _fileSystem.DeleteDirectory(projectPath, true);
                }
                catch (IOException)
                {
                }
                return null;
            }


        }

        private void SearchTpl(HMIProjectInfo projectInfo, string projectPath, string systemPath, string hmiPath, string projectName,ConfigStepEnum currentStep)
        {
            // The device configuration is looked up by the wizard's device id, and its RawName
            // becomes the template file's base name.
            var hmiDevice = _deviceConfiguration.HmiProvider.GetConfig(projectInfo.ID);

            var tplFilePath = GetTemplateFileName(hmiDevice.RawName, projectInfo.DisplayType);
            
            // A missing template is not an error; the project is then built from the wizard
            // settings alone.
            if (!_fileSystem.FileExists(tplFilePath))
            {
                UnHasTpl(projectInfo, projectPath, systemPath, hmiPath, projectName);
            }
            else
            {
                HasTpl(projectInfo, tplFilePath, projectPath, systemPath, hmiPath, projectName,currentStep);
            }
        }

        /// <summary>
        /// Builds two candidates: a language-neutral fileNameTemp, and a localized fileName under a
        /// subfolder named by the current language code. For rotated display types, each candidate
        /// first tries a rotate subfolder and falls back to the unrotated location when that file
        /// is absent. Example: rotated display, non-default language, with only
        /// &lt;templates&gt;\&lt;lang&gt;\X.tpl present. fileName falls back to that file and is
        /// returned, while fileNameTemp becomes &lt;templates&gt;\X.tpl.
        /// </summary>
        private FileName GetTemplateFileName(string hmiName, FenviDor.Hmi.Device.DisplayType displayType)
        {
            FileName fileName;

            FileName fileNameTemp;

            if (displayType == FenviDor.Hmi.Device.DisplayType.Normal ||
                displayType == FenviDor.Hmi.Device.DisplayType.Reverse)
            {
                fileNameTemp = PathManager.HmiTemplateDirectory.CombineFile(hmiName + ".tpl");
                fileName = PathManager.HmiTemplateDirectory.CombineDirectory(_cultureOptions.CurrentLanguage.Code).CombineFile(hmiName + ".tpl");
            }
            else
            {
                fileNameTemp = PathManager.HmiTemplateDirectory.CombineDirectory("rotate").CombineFile(hmiName + ".tpl");

                if (!File.Exists(fileNameTemp))
                {
                    fileNameTemp = PathManager.HmiTemplateDirectory.CombineFile(hmiName + ".tpl");
                }

                fileName = PathManager.HmiTemplateDirectory.CombineDirectory("rotate").CombineDirectory(_cultureOptions.CurrentLanguage.Code).CombineFile(hmiName + ".tpl");
                if (!File.Exists(fileName))
                {
                    fileName = PathManager.HmiTemplateDirectory.CombineDirectory(_cultureOptions.CurrentLanguage.Code).CombineFile(hmiName + ".tpl");
                }
            }


            // With the default language the localized candidate is ignored even if it exists. The
            // returned neutral path may itself be missing, which SearchTpl handles by taking the
            // no-template branch.
            if (_cultureOptions.IsDefaultLanguage)
            {
                return fileNameTemp;
            }
            if (File.Exists(fileName))
            {
                return fileName;
            }
            return fileNameTemp;
        }

        /// <summary>
        /// Creates HMI\System, and when needed its parent HMI folder, writes the wizard's
        /// connection settings to ConnectInfo.cfg, then creates and saves a fresh project in
        /// projectPath.
        /// </summary>
        private void UnHasTpl(HMIProjectInfo projectInfo, string projectPath, string systemPath, string hmiPath, string projectName)
        {
            var hmiDir = new DirectoryName(hmiPath);
            if (!_fileSystem.DirectoryExists(hmiDir))
            {
                // firstDir drops the last backslash segment of hmiPath, so
                // C:\Work\Line1\HMI\System gives C:\Work\Line1\HMI.
                var firstDir = new DirectoryName(hmiPath.Substring(0, hmiPath.LastIndexOf(@"\", StringComparison.Ordinal)));

                if (!_fileSystem.DirectoryExists(hmiDir))
                {
                    _fileSystem.CreateDirectory(firstDir);
                }
                _fileSystem.CreateDirectory(hmiDir);
            }
            projectInfo.SaveToFile(systemPath);
            var project = FsProject.Create(new DirectoryName(projectPath), projectName);
            project.Save();
        }

        /// <summary>
        /// The order of steps matters. The template is extracted first so the OEM steps can edit
        /// and overwrite its files. The project file is renamed before it is loaded. The template's
        /// ConnectInfo.cfg is read as merge source before the wizard's settings are saved over it.
        /// </summary>
        private void HasTpl(HMIProjectInfo projectInfo, string tplFilePath, string projectPath,
            string systemPath, string hmiPath, string projectName,ConfigStepEnum currentStep)
        {
            var dirTemp = new DirectoryName(projectPath);
            UnZip(new FileName(tplFilePath), dirTemp);

            // DoCustomTpl runs first. CopyOemTemplateFiles then extracts its archive into the same
            // folder, so any archive file with the same relative path replaces what was there.
            if (_productInformation.IsOem)
            {
                this.DoCustomTpl(projectInfo, _productInformation.OemName, dirTemp);
                CopyOemTemplateFiles(projectInfo.ID, _productInformation.OemName, projectInfo.DisplayType, dirTemp);
            }

            var dir = new DirectoryInfo(projectPath);
            // Every file carrying the project extension at the template's root level is moved to
            // the path given by GetProjectFileName. This gives the created project the wizard's
            // name instead of the template's.
            var tplFiles = dir.GetFiles("*" + HmiPathManager.ProjectFileExtension);
            var fileName = HmiPathManager.GetProjectFileName(projectPath, projectName);
            foreach (var tplFile in tplFiles)
            {
                tplFile.MoveTo(fileName);
            }

            var project = FsProject.Load(fileName, false);

            var hmiDir = new DirectoryName(hmiPath);
            if (!_fileSystem.DirectoryExists(hmiDir))
            {
                _fileSystem.CreateDirectory(hmiDir);
            }

            // FetchAsChild reads the template's ConnectInfo.cfg before SaveToFile writes the
            // wizard's settings to the same path. Swapping these lines would merge the wizard's
            // own data into itself and drop the template devices.
            UpdateDefaultDeviceIds(projectInfo, HMIProjectInfo.FetchAsChild(systemPath));

            projectInfo.SaveToFile(systemPath);
            project.Save();

            // Runs after project.Save, through the global resolver, flagging the newly saved
            // project directory as not prepared.
            IoCResolver.Resolve<IFsProjectStatusService>().MarkProjectNotPrepared(project.ProjectDirectory);
        }

        /// <summary>
        /// Merges template connection devices into the wizard's settings. portInfos is a list built
        /// from projectInfo's ports. A port whose PortID matches a template port and that is not
        /// marked used gets a new Guid DeviceId; removing it and reinserting it at the same index
        /// keeps the list order unchanged.
        /// </summary>
        private void UpdateDefaultDeviceIds(HMIProjectInfo projectInfo, HMIProjectInfo sourceProjectInfo)
        {
            var portInfos = projectInfo.LocalConnectionInfo.PortInfos.ToList();

            foreach (var portInfo in sourceProjectInfo.LocalConnectionInfo.PortInfos)
            {
                var defaultPortInfo = portInfos.FirstOrDefault(t => t.PortID == portInfo.PortID);
                if (defaultPortInfo != null && !defaultPortInfo.IsUsed)
                {
                    defaultPortInfo.DeviceId = Guid.NewGuid();

                    var index = portInfos.IndexOf(defaultPortInfo);
                    portInfos.Remove(defaultPortInfo);
                    portInfos.Insert(index, defaultPortInfo);
                }
            }

            // Each template Ethernet HMI, Ethernet PLC and internet PLC entry gets _Template
            // appended to its alias and a fresh device id. It is then inserted at the front of the
            // wizard's matching list. Because each insert goes to index 0, template entries A, B
            // end up as B, A ahead of the wizard's existing ones.
            foreach (var ethernetHmiInfo in sourceProjectInfo.EthernetConnectionInfo.EthernetHMIInfos)
            {
                ethernetHmiInfo.DeviceAlias = ethernetHmiInfo.DeviceAlias + "_Template";
                ethernetHmiInfo.InitDeviceId(Guid.NewGuid());
                projectInfo.EthernetConnectionInfo.EthernetHMIInfos.Insert(0, ethernetHmiInfo);
            }

            foreach (var ethernetPlcInfo in sourceProjectInfo.EthernetConnectionInfo.EthernetPLCInfos)
            {
                ethernetPlcInfo.DeviceAlias = ethernetPlcInfo.DeviceAlias + "_Template";
                ethernetPlcInfo.InitDeviceId(Guid.NewGuid());
                projectInfo.EthernetConnectionInfo.EthernetPLCInfos.Insert(0, ethernetPlcInfo);
            }

            foreach (var internetPlcInfo in sourceProjectInfo.EthernetConnectionInfo.InternetPLCInfos)
            {
                internetPlcInfo.DeviceAlias = internetPlcInfo.DeviceAlias + "_Template";
                internetPlcInfo.InitDeviceId(Guid.NewGuid());
                projectInfo.EthernetConnectionInfo.InternetPLCInfos.Insert(0, internetPlcInfo);
            }
        }

        /// <summary>
        /// Streams each entry of the zip archive into zipedFolder with SharpZipLib's
        /// ZipInputStream, and does nothing if the archive file is absent. Entry names are joined
        /// to the target folder as relative paths. Names ending in a slash become directories; any
        /// other entry is copied in 2048-byte chunks until Read returns 0. File.Create replaces any
        /// existing file at that path.
        /// </summary>
        private void UnZip(FileName fileToUpZip, DirectoryName zipedFolder)
        {
            if (!_fileSystem.FileExists(fileToUpZip))
            {
                return;
            }

            if (!_fileSystem.DirectoryExists(zipedFolder))
            {
                _fileSystem.CreateDirectory(zipedFolder);
            }

            using (var fileStream = File.OpenRead(fileToUpZip))
            using (var zipInputStream = new ZipInputStream(fileStream))
            {
                ZipEntry entry;
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    // An empty entry name has no path to write, so the entry is skipped.
                    if (entry.Name == string.Empty)
                    {
                        continue;
                    }

                    var path = Path.Combine(zipedFolder, entry.Name);

                    if (path.EndsWith("/") || path.EndsWith("\\"))//文件夹
                    {
                        _fileSystem.CreateDirectory(new DirectoryName(path));
                        continue;
                    }

                    //文件
                    var parentFolder = new FileName(path).GetParentDirectory();
                    // Archives can list files without separate directory entries, so the parent
                    // folder is ensured for every file before writing.
                    if(!_fileSystem.DirectoryExists(parentFolder))
                    {
                        _fileSystem.CreateDirectory(parentFolder);
                    }
                    using (var fs = File.Create(path))
                    {
                        var buffer = new byte[2048];
                        while (true)
                        {
                            var size = zipInputStream.Read(buffer, 0, buffer.Length);
                            if (size <= 0)
                            {
                                break;
                            }
                            fs.Write(buffer, 0, size);
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Looks for an OEM archive named &lt;deviceId&gt;.ptpl under Custom\&lt;oemName&gt;;
        /// rotated displays try its rotate subfolder first and fall back to the plain one. Example:
        /// device 12 with a Normal display gives Custom\&lt;oemName&gt;\12.ptpl. The invariant
        /// culture keeps the digits unlocalized. With no archive, the project is left unchanged.
        /// </summary>
        private void CopyOemTemplateFiles(int hmiDeviceId, string oemName, FenviDor.Hmi.Device.DisplayType displayType, DirectoryName targetProjectDir)
        {
            FileName oldstartupImageFileName;
            
            if (displayType == FenviDor.Hmi.Device.DisplayType.Normal ||
                displayType == FenviDor.Hmi.Device.DisplayType.Reverse)
            {
                oldstartupImageFileName = PathManager.HmiTemplateDirectory
                .CombineDirectory("Custom")
                .CombineDirectory(oemName)
                .CombineFile(hmiDeviceId.ToString(CultureInfo.InvariantCulture) + ".ptpl");
            }
            else
            {
                oldstartupImageFileName = PathManager.HmiTemplateDirectory
                .CombineDirectory("Custom")
                .CombineDirectory(oemName)
                .CombineDirectory("rotate")
                .CombineFile(hmiDeviceId.ToString(CultureInfo.InvariantCulture) + ".ptpl");
                if (!File.Exists(oldstartupImageFileName))
                {
                    oldstartupImageFileName = PathManager.HmiTemplateDirectory
                    .CombineDirectory("Custom")
                    .CombineDirectory(oemName)
                    .CombineFile(hmiDeviceId.ToString(CultureInfo.InvariantCulture) + ".ptpl");
                }
            }
            if (!_fileSystem.FileExists(oldstartupImageFileName))
            {
                return;
            }

            try
            {
                // Before extraction the startup folder is removed. For OEM ids listed in
                // OemNameRemove.cfg, the basic, keyboard, common, graphics and system folders are
                // removed as well, so those folders hold only what the archive brings.
                var startupOldDir = HmiPathManager.Windows.GetStartupDirectory(targetProjectDir);
                if (_fileSystem.DirectoryExists(startupOldDir))
                {
                    _fileSystem.DeleteDirectory(startupOldDir, true);
                }

                var xmlOemNames = LoadXmlOemName();
                if (xmlOemNames.Contains(oemName))
                {
                    var basicOldDir = HmiPathManager.Windows.GetBasicDirectory(targetProjectDir);
                    if (_fileSystem.DirectoryExists(basicOldDir))
                    {
                        _fileSystem.DeleteDirectory(basicOldDir, true);
                    }

                    var keyboardOldDir = HmiPathManager.Windows.GetKeyboardDirectory(targetProjectDir);
                    if (_fileSystem.DirectoryExists(keyboardOldDir))
                    {
                        _fileSystem.DeleteDirectory(keyboardOldDir, true);
                    }

                    var commonOldDir = HmiPathManager.Windows.GetCommonDirectory(targetProjectDir);
                    if (_fileSystem.DirectoryExists(commonOldDir))
                    {
                        _fileSystem.DeleteDirectory(commonOldDir, true);
                    }

                    var graphicsOldDir = HmiPathManager.Windows.GetGraphicsDirectory(targetProjectDir);
                    if (_fileSystem.DirectoryExists(graphicsOldDir))
                    {
                        _fileSystem.DeleteDirectory(graphicsOldDir, true);
                    }

                    var systemOldDir = HmiPathManager.Windows.GetSystemDirectory(targetProjectDir);
                    if (_fileSystem.DirectoryExists(systemOldDir))
                    {
                        _fileSystem.DeleteDirectory(systemOldDir, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed deletion is only logged; extraction below still runs and overwrites
                // files in place.
                this._loggingService.Error("try delete old start up image file failed.", ex);
            }

            UnZip(oldstartupImageFileName, targetProjectDir);
        }

        /// <summary>
        /// Applies an OEM splash image only when Custom\&lt;oemName&gt;\Configs\Configs.xml exists,
        /// CustomStartup is set, and the extracted project has a startup config; any missing piece
        /// returns with nothing changed. Otherwise it clears the startup folder if present, centers
        /// the image on the display, copies the image in, and saves the updated startup config.
        /// </summary>
        private void DoCustomTpl(HMIProjectInfo projectInfo, string oemName, DirectoryName targetProjectDir)
        {
            var configsRoot = PathManager.HmiTemplateDirectory.CombineDirectory("Custom").CombineDirectory(oemName).CombineDirectory("Configs");
            var configsFile = configsRoot.CombineFile("Configs.xml");
            if (!_fileSystem.FileExists(configsFile))
            {
                return;
            }

            var oemConfigDto = DataContractSerializerHelper.LoadDto<CustomTemplateConfigDto>(configsFile);
            if (!oemConfigDto.CustomStartup)
            {
                return;
            }

            var startupConfigFile = HmiPathManager.Windows.GetStartupFileName(targetProjectDir);
            if (!_fileSystem.FileExists(startupConfigFile))
            {
                return;
            }

            var startupConfigDto = DataContractSerializerHelper.LoadDto<SplashScreenConfigDto>(startupConfigFile);

            try
            {
                var startupNewDir = HmiPathManager.Windows.GetStartupDirectory(targetProjectDir);
                if (_fileSystem.DirectoryExists(startupNewDir))
                {
                    _fileSystem.ClearOrCreateDirectory(startupNewDir, new ResourceStringParser());
                }

            }
            catch (Exception ex)
            {
                // A failure while clearing is only logged; the config is still rewritten and the
                // image still copied.
                this._loggingService.Error("try delete old start up image file failed.", ex);
            }


            startupConfigDto.IsEnabled = true;
            startupConfigDto.IsSplashScreenEnabled = true;
            // Centering: X = (DisplaySize.X - image width) / 2, truncated by the int cast.
            // Example: an 800-wide display and a 300-wide image give 250, and 801 gives 250.5,
            // truncated to 250. An image larger than the display gives a negative offset.
            startupConfigDto.X = (int)((projectInfo.DisplaySize.X - oemConfigDto.StartupImageWidth) / 2);
            startupConfigDto.Y = (int)((projectInfo.DisplaySize.Y - oemConfigDto.StartupImageHeight) / 2);
            startupConfigDto.Width = (int)oemConfigDto.StartupImageWidth;
            startupConfigDto.Height = (int)oemConfigDto.StartupImageHeight;
            startupConfigDto.BackgroundColor = "#FFFFFFFF";
            // The same image file name from Configs.xml is used for the copy source under Configs,
            // the copy target in the startup folder, and the project-relative ImagePath.
            startupConfigDto.ImagePath = @"HMI\Frame\Startup\" + oemConfigDto.StartupImageFileName;
            _fileSystem.CopyFile(configsRoot.CombineFile(oemConfigDto.StartupImageFileName), HmiPathManager.Windows.GetStartupDirectory(targetProjectDir).CombineFile(oemConfigDto.StartupImageFileName), false);

            DataContractSerializerHelper.SaveDto(startupConfigDto, startupConfigFile);
        }

        /// <summary>
        /// Collects the oemid attribute of each OemName element under the root's OemNames child. If
        /// OemNames is missing, the result is an empty list.
        /// </summary>
        private List<string> LoadXmlOemName()
        {
            var result = new List<string>();

            var xElement = XElement.Load(OemNameRemoveTempleteCfg);
            var oemNamesXElement = xElement.Element("OemNames");
            var oemNameXElements = oemNamesXElement?.Elements("OemName") ?? Enumerable.Empty<XElement>();
            foreach (var oemNameXElement in oemNameXElements)
            {
                result.Add(oemNameXElement.Attribute("oemid").Value);
            }
            return result;
        }

    }
}
