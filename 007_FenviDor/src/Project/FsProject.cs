/*
 * Holds an opened or newly created project: the header fields read from the project file, plus one
 * registered child property per library or configuration set, each read from a fixed path under
 * ProjectDirectory. Load or Create builds the object without reading any library. LoadItems then
 * runs the fourteen load steps in GetItems order, moving the project state forward and reporting
 * progress. GetTaskName and EnableChildReferenceOverride are overrides the base class uses while
 * enabling child references. Save goes through the base to DataPortal_Insert or DataPortal_Update,
 * which write the header file only when it does not exist yet, and SaveTo copies the project
 * folder under a new name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.ComponentLibrary;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Models.FontStyleLibrary;
using FenviDor.Hmi.Project;
using FenviDor.HMI;
using FenviDor.HMI.Formula;
using FenviDor.HMI.SplashScreen;
using FenviDor.HMIWizard;
using FenviDor.Macro;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.ReferenceImp;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using ICSharpCode.Core;
using File = System.IO.File;
using DirectoryName = Torvoto.DirectoryName;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.Project
{
    /// <summary>
    /// Instances come only from Load or Create, because the constructor is private; the library
    /// properties stay null until LoadItems has run.
    /// </summary>
    [Serializable]
    public class FsProject : ProgressModelBase<FsProject>, IHmiProjectInformation
    {
        #region proeprties & fields
        /// <summary>
        /// Backing field for CurrentState; it is copied from the DTO in Load and written back in
        /// GetDto.
        /// </summary>
        private int _currentState;

        /// <summary>
        /// Load sets this from the DTO and Create sets it from its argument; EnablePLC is set only
        /// by Load, so a created project keeps false.
        /// </summary>
        public bool EnableHMI { get; private set; }
        public bool EnablePLC { get; private set; }
        /// <summary>
        /// Base of every relative path in GetFileNameRelativeProject and the directory handed to
        /// the library Load methods; in Load it is the folder that holds the project file.
        /// </summary>
        public DirectoryName ProjectDirectory { get; private set; }

        /// <summary>
        /// File name without extension; SaveTo relies on it to find the copied project file before
        /// renaming it.
        /// </summary>
        public string Name { get; private set; }

        public Torvoto.FileName FileName { get; private set; }

        #region mutual incompatible OEM

        /// <summary>
        /// 用于指示此项目是否被其他OEM兼容。
        /// </summary>
        public string CompatibleOEM { get; private set; }

        #endregion

        /// <summary>
        /// Initialize and OnDeserialized set this to 1, and GetDto writes whatever value it holds
        /// at save time.
        /// </summary>
        public int CurrentLanguageId { get; private set; }

        public int CurrentState
        {
            get { return this._currentState; }
            internal set { this._currentState = value; }
        }

        /// <summary>
        /// Public way to change the language, since the property setter is private.
        /// </summary>
        public void SetCurrentLanguageId(int id)
        {
            this.CurrentLanguageId = id;
        }

        /// <summary>
        /// Each static PropertyInfo is the key under which the base stores a value; the same keys
        /// index TaskNameMaps and are compared in EnableChildReferenceOverride.
        /// </summary>
        public static readonly PropertyInfo<HMIProjectInfo> HMIInfoProperty = RegisterProperty<HMIProjectInfo>(c => c.HMIInfo);

        public HMIProjectInfo HMIInfo
        {
            get { return GetProperty(HMIInfoProperty); }
            private set { LoadProperty(HMIInfoProperty, value); }
        }

        public static readonly PropertyInfo<HMIConfigInfo> HMIConfigInfoProperty = RegisterProperty<HMIConfigInfo>(c => c.HMIConfigInfo);

        public HMIConfigInfo HMIConfigInfo
        {
            get { return GetProperty(HMIConfigInfoProperty); }
            private set { LoadProperty(HMIConfigInfoProperty, value); }
        }

        public static readonly PropertyInfo<SplashScreenConfig> SplashScreenConfigProperty = RegisterProperty<SplashScreenConfig>(c => c.SplashScreenConfig);

        public SplashScreenConfig SplashScreenConfig
        {
            get { return GetProperty(SplashScreenConfigProperty); }
            private set { LoadProperty(SplashScreenConfigProperty, value); }
        }

        /// <summary>
        /// Registered as a child and the only library with a public setter; SetProperty goes
        /// through change notification, while the LoadProperty setters elsewhere only store the
        /// value.
        /// </summary>
        public static readonly PropertyInfo<AddressLabelLibInfo> AddressLabelLibProperty = RegisterProperty<AddressLabelLibInfo>(c => c.AddressLabelLib, RelationshipTypes.Child);

        public AddressLabelLibInfo AddressLabelLib
        {
            get { return GetProperty(AddressLabelLibProperty); }
            set { SetProperty(AddressLabelLibProperty, value); }
        }

        public static readonly PropertyInfo<GraphLibInfo> GraphLibProperty = RegisterProperty<GraphLibInfo>(c => c.GraphLib);

        public GraphLibInfo GraphLib
        {
            get { return GetProperty(GraphLibProperty); }
            private set { LoadProperty(GraphLibProperty, value); }
        }

        public static readonly PropertyInfo<TextLibConfigInfo> TextLibProperty = RegisterProperty<TextLibConfigInfo>(c => c.TextLib, RelationshipTypes.Child);

        public TextLibConfigInfo TextLib
        {
            get { return GetProperty(TextLibProperty); }
            private set { LoadProperty(TextLibProperty, value); }
        }

        public static readonly PropertyInfo<AudioLibInfo> AudioLibProperty = RegisterProperty<AudioLibInfo>(c => c.AudioLib);

        public AudioLibInfo AudioLib
        {
            get { return GetProperty(AudioLibProperty); }
            private set { LoadProperty(AudioLibProperty, value); }
        }

        /// <summary>
        /// Not in TaskNameMaps, so its task name comes from base.GetTaskName.
        /// </summary>
        public static readonly PropertyInfo<ComponentLibInfo> ComponentLibProperty = RegisterProperty<ComponentLibInfo>(c => c.ComponentLib);

        /// <summary>The project's component library (HMI\Lib\Components), which saves itself.</summary>
        public ComponentLibInfo ComponentLib
        {
            get { return GetProperty(ComponentLibProperty); }
            private set { LoadProperty(ComponentLibProperty, value); }
        }

        public static readonly PropertyInfo<MacroLibInfo> MacroLibProperty = RegisterProperty<MacroLibInfo>(c => c.MacroLib);

        public MacroLibInfo MacroLib
        {
            get { return GetProperty(MacroLibProperty); }
            private set { LoadProperty(MacroLibProperty, value); }
        }

        public static readonly PropertyInfo<MonitoringRegisterConfigInfo> MonitoringRegisterLibProperty = RegisterProperty<MonitoringRegisterConfigInfo>(c => c.MonitoringRegister, RelationshipTypes.Child);

        public MonitoringRegisterConfigInfo MonitoringRegister
        {
            get { return GetProperty(MonitoringRegisterLibProperty); }
            private set { LoadProperty(MonitoringRegisterLibProperty, value); }
        }

        public static readonly PropertyInfo<FormulaLibInfo> FormulaLibProperty = RegisterProperty<FormulaLibInfo>(c => c.FormulaLib, RelationshipTypes.Child);

        public FormulaLibInfo FormulaLib
        {
            get { return GetProperty(FormulaLibProperty); }
            private set { LoadProperty(FormulaLibProperty, value); }
        }

        /// <summary>
        /// Uses SetProperty even though the setter is private, so loading it goes through change
        /// notification like AddressLabelLib.
        /// </summary>
        public static readonly PropertyInfo<WatchAddressTableInfo> WatchAddressTableProperty =
            RegisterProperty<WatchAddressTableInfo>(c => c.WatchAddressTable, RelationshipTypes.Child);

        public WatchAddressTableInfo WatchAddressTable
        {
            get { return this.GetProperty(WatchAddressTableProperty); }
            private set { this.SetProperty(WatchAddressTableProperty, value); }
        }

        public static readonly PropertyInfo<DeviceTagLibraryData> DeviceTagLibraryDataProperty =
            RegisterProperty<DeviceTagLibraryData>(c => c.DeviceTagLibraryData, RelationshipTypes.Child);

        public DeviceTagLibraryData DeviceTagLibraryData
        {
            get { return this.GetProperty(DeviceTagLibraryDataProperty); }
            private set { SetProperty(DeviceTagLibraryDataProperty, value); }
        }

        /// <summary>
        /// Registered as a child but absent from TaskNameMaps, so base.GetTaskName names it.
        /// </summary>
        public static readonly PropertyInfo<FontStyleLibData> FontStyleLibDataProperty =
            RegisterProperty<FontStyleLibData>(c => c.FontStyleLibData, RelationshipTypes.Child);

        public FontStyleLibData FontStyleLibData
        {
            get { return this.GetProperty(FontStyleLibDataProperty); }
            private set { SetProperty(FontStyleLibDataProperty, value); }
        }

        #region implementation of IReferenceAware

        /// <summary>
        /// Kept out of serialization and undo snapshots, so after deserialization it is null and
        /// the getter builds a new, empty storage on first use.
        /// </summary>
        [NonSerialized, NotUndoable] private ReferenceStorage _references;

        internal ReferenceStorage References
        {
            // Made at first use: the models of the project record in it what they reference as they join it.
            get { return this._references ?? (this._references = new ReferenceStorage()); }
            private set { this._references = value; }
        }
        #endregion

        /// <summary>
        /// Resource keys for the base's per-child task names, parsed through StringParser in
        /// GetTaskName; eleven properties are mapped, and any other child falls back to the base
        /// name.
        /// </summary>
        private static readonly IDictionary<IPropertyInfo, String> TaskNameMaps =
            new Dictionary<IPropertyInfo, string>
            {
                {HMIInfoProperty, "${res:LoadProject_LoadingConnectionTaskName}"},
                {AddressLabelLibProperty, "${res:LoadProject_LoadingAddressLibraryTaskName}"},
                {MonitoringRegisterLibProperty, "${res:LoadProject_LoadingMonitoringRegisterTaskName}"},
                {SplashScreenConfigProperty, "${res:LoadProject_LoadingSplashScreenTaskName}"},
                {FormulaLibProperty, "${res:LoadProject_LoadingFormulaLibraryTaskName}"},
                {MacroLibProperty, "${res:LoadProject_LoadingMacroLibraryTaskName}"},
                {TextLibProperty, "${res:LoadProject_LoadingTextLibraryTaskName}"},
                {AudioLibProperty, "${res:LoadProject_LoadingAudioLibraryTaskName}"},
                {GraphLibProperty, "${res:LoadProject_LoadingGraphicsLibraryTaskName}"},
                {WatchAddressTableProperty, "${res:LoadProject_LoadingWatchAddressTable}"},
                {DeviceTagLibraryDataProperty, "${res:LoadProject_LoadingDeviceTagLibrary}"},
            };

        #endregion

        #region internal methods

        private FsProject()
        {
        }

        #endregion

        #region Factory methods

        #region Factory methods used to construct project from existent .fsproj file

        /// <summary>
        /// 加载项目
        /// </summary>
        /// <param name="fileName">项目路径</param>
        /// <param name="ensureVersion">是否强制检查并注记版本</param>
        /// <returns></returns>
        public static FsProject Load(string fileName, bool ensureVersion = false)
        {
            // Only the header fields are taken here; the libraries are read later by LoadItems,
            // which uses the ProjectDirectory set below.
            var fsProjectDto = DataContractSerializerHelper.LoadDto<FsProjectDto>(fileName);
            var project = new FsProject
            {
                CompatibleOEM = fsProjectDto.CompatibleOEM,
                EnableHMI = fsProjectDto.EnableHMI,
                EnablePLC = fsProjectDto.EnablePLC,
                CurrentLanguageId = fsProjectDto.CurrentLanguageId,
                CurrentState = fsProjectDto.CurrentState,
                FileName = new Torvoto.FileName(fileName),
                ProjectDirectory = new DirectoryName(Path.GetDirectoryName(fileName)),
                Name = Path.GetFileNameWithoutExtension(fileName),
            };

            // The data-access layer gets the directory before the version check, so it is already
            // set even when EnsureVersion throws.
            DALInit.SetProjectDir(project.ProjectDirectory);

            // With ensureVersion the file may be rewritten, and any failure there surfaces as
            // ProjectLoadException.
            if (ensureVersion)
            {
                EnsureVersion(fileName, fsProjectDto);
            }

            // In this OEM mode the OEM name is stamped on both the DTO and the project and the
            // file is saved on every load. The DTO is the same object EnsureVersion changed, so
            // its version fields are kept.
            if (ProductInformation.IsOem && ProductInformation.IsMutualIncompatible)
            {
                //指记下此项目是为OEM项目
                fsProjectDto.CompatibleOEM = project.CompatibleOEM = ProductInformation.OemName;
                DataContractSerializerHelper.SaveDto(fsProjectDto, fileName);
            }

            return project;
        }

        /// <summary>
        /// ensure version
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fsProjectDto"></param>
        private static void EnsureVersion(string fileName, FsProjectDto fsProjectDto)
        {
            // Any failure here, such as a version string that new Version cannot parse or a failed
            // save, is replaced by a ProjectLoadException with the decrypt message, and the inner
            // exception is not attached.
            try
            {
                var softwareVersion = new Version(Versioning.Version);
                // A missing or empty project version counts as 1.0; for example, software 2.3
                // against an empty value gives 2.3 >= 1.0, so Version becomes 2.3.
                var projectVersion = !fsProjectDto.Version.IsNullOrEmpty() ? new Version(fsProjectDto.Version) : new Version(1, 0);
                var changed = false;
                // When the software is older, for example 2.0 against a project stamped 3.1,
                // Version is left alone, so the newer stamp survives.
                if (softwareVersion >= projectVersion)
                {
                    fsProjectDto.Version = Versioning.Version;
                    changed = true;
                }
                // The full software version is stamped whenever it differs, whether it is older or
                // newer.
                if (fsProjectDto.SoftwareVersion != ProductInformation.FullVersion)
                {
                    fsProjectDto.SoftwareVersion = ProductInformation.FullVersion;
                    changed = true;
                }
                // The file is rewritten only if one of the two stamps changed, so opening an
                // up-to-date project leaves the file untouched.
                if (changed)
                {
                    DataContractSerializerHelper.SaveDto(fsProjectDto, fileName);
                }
            }
            catch (Exception)
            {
                throw new ProjectLoadException(Services.Fs.StringParser.Parse("${res:FsProject_DecryptException}"));
            }
        }
        #endregion

        #region Factory methods used to construct project from input params

        /// <summary>
        /// Creates new fs project instance from the given <paramref name="location"/>.
        /// </summary>
        /// <param name="location">项目目录</param>
        /// <param name="projectName">项目名称</param>
        /// <param name="enableHMI">是否生成HMI模块</param>
        /// <returns></returns>
        public static FsProject Create([NotNull] DirectoryName location, string projectName, bool enableHMI)
        {
            // Nothing is written to disk here; for location C:\P and name Demo, FileName becomes
            // C:\P\Demo followed by ProjectFileExtension. projectName itself is not checked.
            if (location == null) throw new ArgumentNullException("location");

            return new FsProject
            {
                EnableHMI = enableHMI,
                ProjectDirectory = location,
                Name = projectName,
                FileName = new Torvoto.FileName(Path.Combine(location, projectName + HmiPathManager.ProjectFileExtension)),
            };
        }

        /// <summary>
        /// Creates new fs hmi project instance from the given <paramref name="location"/>.
        /// </summary>
        /// <param name="location">项目目录</param>
        /// <param name="projectName">项目名称</param>
        /// <returns></returns>
        public static FsProject Create([NotNull] DirectoryName location, string projectName)
        {
            // Same null check as the overload it calls, which always gets enableHMI true here.
            if (location == null) throw new ArgumentNullException("location");
            return Create(location, projectName, true);
        }
        #endregion

        #endregion

        /// <summary>
        /// Loads the whole project tree.
        /// </summary>
        /// <param name="progressMonitor"></param>
        public void LoadItems([NotNull] IProgressMonitor progressMonitor)
        {
            // Steps run one after another on the calling thread; if one throws, the later steps
            // are skipped and progress stays where it was.
            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }
            //加载项目目录结构
            var items = GetItems().ToList();
            var itemCount = items.Count;
            // Progress is the count of finished steps over the total; with fourteen steps, after
            // seven it reads 0.5.
            double complete = 0;
            foreach (var item in items)
            {
                item(progressMonitor, itemCount);
                complete++;
                progressMonitor.Progress = complete / itemCount;
            }
        }

        /// <summary>
        /// The yield order is the load order, and therefore the order of the project states and
        /// progress updates. Adding a step here changes itemCount automatically.
        /// </summary>
        private IEnumerable<Action<IProgressMonitor, double>> GetItems()
        {
            yield return LoadConnection;
            yield return LoadAddressLibrary;
            yield return LoadGraphicsLibrary;
            yield return LoadComponentLibrary;
            yield return LoadAudioLibrary;
            yield return LoadTextLibrary;
            yield return LoadMacroLibrary;
            yield return LoadFormulaLibrary;
            yield return LoadHmiConfig;
            yield return LoadSplashScreen;
            yield return LoadMonitoringRegister;
            yield return this.LoadWatchTable;
            yield return LoadDeviceTagLibrary;
            yield return LoadFontStyleLibrary;

        }

        private void LoadConnection(IProgressMonitor progressMonitor, double itemCount)
        {
            // If TryLoadAsChild throws, the loaded state is never set and the state stays at the
            // loading value.
            FsProjectService.SetProjectState(ProjectState.LoadingHMIInfo);
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingConnectionTaskName}");
            // Reads ProjectDirectory\HMI\System\ConnectInfo.cfg.
            HMIInfo = XmlFileModelBase<HMIProjectInfo>.TryLoadAsChild(GetFileNameRelativeProject(@"HMI\System\ConnectInfo.cfg"));
            FsProjectService.SetProjectState(ProjectState.HMIInfoLoaded);
        }

        private void LoadAddressLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            FsProjectService.SetProjectState(ProjectState.LoadingAddressLabels);
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingAddressLibraryTaskName}");
            AddressLabelLib = XmlFileModelBase<AddressLabelLibInfo>.TryLoadAsChild(GetFileNameRelativeProject(@"Global\AddressLabelLibInfo.cfg"));
            FsProjectService.SetProjectState(ProjectState.AddressLabelsLoaded);
        }

        /// <summary>
        /// Only the finished state is reported here; no loading state is set before the read.
        /// </summary>
        private void LoadMonitoringRegister(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingMonitoringRegisterTaskName}");
            MonitoringRegister =
                XmlFileModelBase<MonitoringRegisterConfigInfo>.TryLoadAsChild(GetFileNameRelativeProject(@"HMI\System\MonitoringRegisterConfigInfo.cfg"));
            FsProjectService.SetProjectState(ProjectState.MonitoringRegistersLoaded);
        }

        /// <summary>
        /// No project state change happens around the splash screen.
        /// </summary>
        private void LoadSplashScreen(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingSplashScreenTaskName}");
            SplashScreenConfig = XmlFileModelBase<SplashScreenConfig>.TryLoadAsChild(GetFileNameRelativeProject(@"HMI\Frame\Startup\Startup.sscfg"));
        }

        /// <summary>
        /// The task name is cleared so the sub-monitor can report its own. The sub-task gets a
        /// 1/itemCount share of the bar; with fourteen steps that is about 0.071, and disposing it
        /// ends the sub-task before LoadItems sets the overall progress.
        /// </summary>
        private void LoadHmiConfig(IProgressMonitor progressMonitor, double itemCount)
        {
            FsProjectService.SetProjectState(ProjectState.LoadingHMIConfigInfo);
            progressMonitor.TaskName = null;
            using (var subProgressMonitor = progressMonitor.CreateSubTask(1D / itemCount))
            {
                HMIConfigInfo = HMIConfigInfo.Load(ProjectDirectory, subProgressMonitor);
            }
            FsProjectService.SetProjectState(ProjectState.HMIConfigInfoLoaded);
        }

        private void LoadFormulaLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingFormulaLibraryTaskName}");
            // The formula library is located by FormulaLibInfo.Load from the directory, not by a
            // path given here, and no project state is reported.
            FormulaLib = FormulaLibInfo.Load(ProjectDirectory);
        }

        private void LoadMacroLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingMacroLibraryTaskName}");
            FsProjectService.SetProjectState(ProjectState.LoadingMacroLib);
            MacroLib = MacroLibInfo.Load(ProjectDirectory);
            FsProjectService.SetProjectState(ProjectState.MacroLibLoaded);
        }

        private void LoadTextLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingTextLibraryTaskName}");
            FsProjectService.SetProjectState(ProjectState.LoadingTextLib);
            TextLib = XmlFileModelBase<TextLibConfigInfo>.TryLoadAsChild(GetFileNameRelativeProject(@"Global\TextLibConfigInfo.cfg"));
            FsProjectService.SetProjectState(ProjectState.TextLibLoaded);
        }

        private void LoadAudioLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingAudioLibraryTaskName}");
            FsProjectService.SetProjectState(ProjectState.LoadingAudioLib);
            AudioLib = XmlFileModelBase<AudioLibInfo>.TryLoadAsChild(GetFileNameRelativeProject(@"HMI\Lib\Audio\Audio.cfg"));
            FsProjectService.SetProjectState(ProjectState.AudioLibLoaded);
        }

        private void LoadGraphicsLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            progressMonitor.TaskName = StringParser.Parse("${res:LoadProject_ReadingGraphicsLibraryTaskName}");
            FsProjectService.SetProjectState(ProjectState.LoadingGraphLib);
            GraphLib = GraphLibInfo.Load(ProjectDirectory);
            FsProjectService.SetProjectState(ProjectState.GraphLibLoaded);
        }

        private void LoadComponentLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            // No task name is set, so the monitor still shows the graphics task name from the step
            // before.
            ComponentLib = ComponentLibInfo.Load(ProjectDirectory);
        }

        private void LoadWatchTable(IProgressMonitor progressMonitor, double itemCount)
        {
            // No task name is set, so the text from the monitoring register step stays visible;
            // the device tag and font style steps leave it unchanged as well.
            this.WatchAddressTable =
                XmlFileModelBase<WatchAddressTableInfo>.TryLoadAsChild(GetFileNameRelativeProject(@"HMI\System\WatchAddressTable.cfg"));
        }

        private void LoadDeviceTagLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            var filePath = GetFileNameRelativeProject(@"HMI\System\DeviceTagLibrary.cfg");
            // A missing device tag file gives an empty library instead of an error; when the file
            // exists, the value returned by LoadFromFile is what gets stored.
            if (File.Exists(filePath))
            {
                this.DeviceTagLibraryData = new DeviceTagLibraryData().LoadFromFile(filePath);
            }
            else
            {
                this.DeviceTagLibraryData = new DeviceTagLibraryData();
            }
        }

        private void LoadFontStyleLibrary(IProgressMonitor progressMonitor, double itemCount)
        {
            var filePath = GetFileNameRelativeProject(@"Global\FontStyleLibInfo.cfg");
            // There is no existence check here; what happens on a missing file depends on
            // FontStyleLibData.LoadFromFile.
            this.FontStyleLibData = FontStyleLibData.LoadFromFile(filePath);
        }

        protected override string GetTaskName(IPropertyInfo childPropertyInfo)
        {
            // Children without an entry, for example ComponentLib or HMIConfigInfo, get the base
            // class's name.
            if (!TaskNameMaps.ContainsKey(childPropertyInfo))
            {
                return base.GetTaskName(childPropertyInfo);
            }
            return StringParser.Parse(TaskNameMaps[childPropertyInfo]);
        }

        protected override void EnableChildReferenceOverride(IHmiProject projectContext, IPropertyInfo childPropertyInfo, IReferenceAware child)
        {
            //HMI配置信息需要单独加载
            if (childPropertyInfo == HMIConfigInfoProperty)
            {
                ProgressMonitor.TaskName = null;
                using (var progressMonitor = ProgressMonitor.CreateSubTask(1D / ToBeReferencedChildrenCount))
                {
                    HMIConfigInfo.EnableReference(projectContext, progressMonitor);
                }
                return;
            }
            base.EnableChildReferenceOverride(projectContext, childPropertyInfo, child);
        }

        public override FsProject Save()
        {
            // Persisting goes through the base; the Insert and Update overrides below are where
            // the project file itself is written.
            return base.SaveCore();
        }

        private void SaveInternal()
        {
            // An existing project file is never rewritten here, so once the file exists, header
            // changes made in memory do not reach disk through Save.
            if (!File.Exists(this.FileName))
            {
                // File.Create makes an empty file and Close releases it at once, so SaveDto can
                // open the same path; disposing the closed stream afterwards has no further
                // effect.
                using (var fs = File.Create(this.FileName))
                {
                    fs.Close();
                    this.SaveToFile(this.FileName);
                }
            }
        }

        private FsProjectDto GetDto()
        {
            // Version is always the running software's version rather than the one read from disk,
            // and CompatibleOEM is not among the copied fields.
            return new FsProjectDto
            {
                EnableHMI = EnableHMI,
                Version = Versioning.Version,
                EnablePLC = EnablePLC,
                CurrentLanguageId = CurrentLanguageId,
                CurrentState = CurrentState,
                SoftwareVersion = ProductInformation.FullVersion
            };
        }

        private void SaveToFile(string fileName)
        {
            DataContractSerializerHelper.SaveDto(GetDto(), fileName);
        }

        protected override void DataPortal_Insert()
        {
            // The base work runs first; if it throws, the project file is not created.
            base.DataPortal_Insert();
            SaveInternal();
        }

        protected override void DataPortal_Update()
        {
            // Same order as insert: the base update first, then the file write, which is skipped
            // when the file already exists.
            base.DataPortal_Update();
            SaveInternal();
        }

        /// <summary>
        /// 将程序另存到特定地方
        /// </summary>
        /// <param name="location"></param>
        /// <param name="projectName"></param>
        /// <returns></returns>
        public string SaveTo(string location, string projectName)
        {
            // Stays null and is returned as null when the source folder is missing, after the
            // message is shown.
            string newFilename = null;
            if (Directory.Exists(this.ProjectDirectory))
            {
                // For Name Old, location D:\Out and projectName New, the folder D:\Out\New is
                // filled and D:\Out\New\Old plus the extension is then renamed to D:\Out\New\New
                // plus the extension.
                var dirWithNewName = Path.Combine(location, projectName);
                newFilename = Path.Combine(dirWithNewName, projectName + HmiPathManager.ProjectFileExtension);
                var newDirWithOldName = Path.Combine(dirWithNewName, this.Name + HmiPathManager.ProjectFileExtension);
                this.CopyDirectory(this.ProjectDirectory, dirWithNewName, true);
                this.ModifyProjectName(newFilename, newDirWithOldName);
            }
            else
            {
                MessageService.ShowMessage(string.Format(StringParser.Parse("${res:FenviDor.Project.SaveTo.DirectoryNotFound}"), this.ProjectDirectory));
            }
            return newFilename;
        }

        /// <summary>
        /// 文件夹拷贝
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="destinationDir"></param>
        /// <param name="rootDir"></param>
        private void CopyDirectory(string sourceDir, string destinationDir, bool rootDir = false)
        {
            // At the root, only the project file and the subfolders Global, Settings, HMI and PLC
            // are copied; below the root, every file and folder is copied.
            var dir = new DirectoryInfo(sourceDir);
            var destinationDirectory = new DirectoryInfo(destinationDir);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    string.Format(StringParser.Parse("${res:FenviDor.Project.SaveTo.DirectoryNotFound}"), this.ProjectDirectory));
            }
            if (!destinationDirectory.Exists)
            {
                // An existing destination is reused, and files already in it are overwritten
                // because every copy passes overwrite true.
                destinationDirectory.Create();
            }
            //拷贝当前目录下文件 
            CopyFiles(sourceDir, destinationDir, rootDir);
            //递归拷贝子目录 
            foreach (var subdir in Directory.GetDirectories(sourceDir))
            {
                // The folder name is the text after the last backslash, and the compare below is
                // case-sensitive, so a folder named hmi at the root is not copied.
                var dirName = subdir.Substring(subdir.LastIndexOf("\\") + 1);
                if (!rootDir || dirName.Equals("Global") || dirName.Equals("Settings") || dirName.Equals("HMI") || dirName.Equals("PLC"))
                {
                    // The relative part is obtained by cutting sourceDir's length off the
                    // subfolder path, so subdir must start with sourceDir exactly.
                    CopyDirectory(subdir, destinationDir + "\\" + subdir.Substring(sourceDir.Length), false);
                }
            }
        }

        /// <summary>
        /// 文件拷贝
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="destinationDir"></param>
        /// <param name="rootDir"></param>
        private void CopyFiles(string sourceDir, string destinationDir, bool rootDir = false)
        {
            //拷贝当前目录下文件 
            foreach (var fileFullName in Directory.GetFiles(sourceDir))
            {
                // At the root, only the project file is copied. The in-memory project's FileName
                // is used as the source, under the project's own name, once a root file whose path
                // contains the project extension is met. The loop then stops, so no other root files are copied.
                if (rootDir)
                {
                    if (fileFullName.Contains(HmiPathManager.ProjectFileExtension))
                    {
                        File.Copy(this.FileName, Path.Combine(destinationDir, this.Name + HmiPathManager.ProjectFileExtension), true);
                        break;
                    }
                }
                else
                {
                    // Below the root, each file keeps its relative name and overwrites any file of
                    // that name at the destination.
                    File.Copy(fileFullName, destinationDir + "\\" + fileFullName.Substring(sourceDir.Length), true);
                }
            }
        }

        /// <summary>
        /// 文件重命名
        /// </summary>
        /// <param name="newFilename"></param>
        /// <param name="newDirWithOldName"></param>
        private void ModifyProjectName(string newFilename, string newDirWithOldName)
        {
            // The rename fails if the copied file is missing, for example when the root held no
            // file whose path contained the project extension.
            File.Move(newDirWithOldName, newFilename);
        }

        private string GetFileNameRelativeProject(string relativeFileName)
        {
            // For ProjectDirectory C:\P, Global\TextLibConfigInfo.cfg gives
            // C:\P\Global\TextLibConfigInfo.cfg.
            return Path.Combine(ProjectDirectory, relativeFileName);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Language 1 is the default used before a project file is read.
            this.CurrentLanguageId = 1;
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            // The references field was not serialized, so the References getter will build a fresh
            // storage on its next use.
            base.OnDeserialized(context);
            //保证每次打开时都是默认语言
            this.CurrentLanguageId = 1;
        }

        public static bool CheckVersion(string fileName)
        {
            // The DTO is read again from disk, so the check sees the file's current stamps.
            return CheckVersion(DataContractSerializerHelper.LoadDto<FsProjectDto>(fileName));
        }

        public static bool CheckVersion([NotNull] FsProjectDto dto)
        {
            // Returns true or throws and never returns false; equal versions pass. For example,
            // software 2.0 against a project at 2.1 throws, and the message names the dto's
            // SoftwareVersion.
            if (dto == null) throw new ArgumentNullException("dto");
            var softwareVersion = Versioning.GetVersion();
            var projectVersion = dto.GetVersion();
            if (softwareVersion >= projectVersion)
            {
                return true;
            }
            throw new ProjectLoadException(StringParser.Parse("${res:ProjectVersionIsHigherException}").FormatWith(dto.SoftwareVersion));
        }
    }
}
