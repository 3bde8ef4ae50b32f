/*
 * Manages the one open FsProject as static state: creating, opening, loading, saving under a new
 * name, closing, and password-protecting the project file. A load runs LoadProject →
 * CanProjectLoaded (decrypt, lock, version and OEM checks) → CloseCurrentProject →
 * HmiProjectUpdater upgrade → LoadProjectCore. LoadProjectCore sets CurrentProject, moves
 * ProjectState forward and raises the loading, referencing and loaded events in a fixed order.
 * Closing runs the other way: handlers are told, services are disposed, windows are closed, the
 * lock is released and CurrentProject is cleared before the closed events fire. An encrypted
 * project file is decrypted in place while it is checked and loaded, and re-encrypted on every
 * exit. The Service-attributed getters expose parts of CurrentProject and return null or 0 while
 * nothing is loaded.
 */
using Caliburn.Micro;
using Csla;
using Csla.Reflection;
using Torvoto.Core;
using Torvoto.FsDataException;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Basic;
using FenviDor.Cache;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Project;
using FenviDor.HMI;
using FenviDor.HMI.SplashScreen;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Macro;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.UserInputInfo;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Wizard;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Commands;
using ICSharpCode.SharpDevelop.Gui;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Text;
using System.Windows;
using DirectoryName = Torvoto.DirectoryName;
using FileName = Torvoto.FileName;
using IoC = Torvoto.Infrastructure.IoC;
using IWindowManager = Caliburn.Micro.IWindowManager;
using MessageService = FenviDor.Services.Fs.MessageService;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using PathName = Torvoto.PathName;
using StringParser = FenviDor.Services.Fs.StringParser;
using Window = System.Windows.Window;
using Infrastructure = Torvoto.Infrastructure;

namespace FenviDor.Project
{
    /// <summary>
    /// 提供FsProject相关服务。
    /// </summary>
    public static class FsProjectService
    {
        #region 成员变量（字段、属性）

        /// <summary>
        /// Backing value for GetProjectState/SetProjectState. CreateProject, LoadProjectCore and
        /// the failure paths of LoadProject move it through the ProjectState values.
        /// </summary>
        private static ProjectState _projectState;
        /// <summary>
        /// CheckCompatible clears it to empty for each checked file. LoadProject runs
        /// HmiProjectUpdater.GlobalBackup with it only when it is non-empty, and abandons the load
        /// if that backup reports failure.
        /// </summary>
        private static string globalBackupPath;
        /// <summary>
        /// PropertyService key. It is written as 0 while LoadProjectCore loads the project items,
        /// and as 1 once the loaded events have been raised.
        /// </summary>
        private const string OPEN_PROGRAM_FIRST = "openProgramFirst";

        public static int ProjectBuildModeId = 0;
        public static bool IsProjectCompatibleModel = false;
        public static bool IsStartBuildProject = false;
        //远程更新时，现在不可用，不再使用该属性变量
        public static bool IsRememberCheck = false;
        /// <summary>
        /// 构建是否为相同构建模式
        /// </summary>
        public static bool IsSameBiuldModel = true;
        //点击Replace All按钮时，才为true
        public static int LastBuildModelType = -1;
        /// <summary>
        /// Set to true near the end of LoadProject, after the upgrade steps have run.
        /// </summary>
        public static bool IsOpenProjectOther = false;
        public static bool IsClickReplaceAll = false;
        public static int IsUsedVariableTags = 0;
        //软键盘中的类型 判断是否检查异常
        public static bool IsCheckException = false;
        public static bool IsStartBuildWindows = false;
        //PLC1和PLC2下的通道ID对缓存类
        //for echo card
        public static Dictionary<Guid, int?> PLCIdDicCache = new Dictionary<Guid, int?>();
        public static bool IsShowBatchSetting = false;
        public static bool IsExecuteClear = false;
        /// <summary>
        /// Chooses between the two file encryption schemes in CanProjectLoaded, LoadProject and the
        /// decrypt branch of EncryptProject. True uses the public key alone; false uses a key
        /// derived from the entered password.
        /// </summary>
        public static bool isOldEncryptVersion = false;
        public static bool IsSearchFormulaView = false;
        /// <summary>
        /// 获取一个值，该值判断当前是否有工程已经打开。
        /// </summary>
        public static bool IsProjectOpened
        {
            // True exactly while CurrentProject is set. LoadProjectCore assigns it, and
            // CloseCurrentProject and the load failure handlers clear it.
            get { return CurrentProject != null; }

        }

        /// <summary>
        /// 获取一个值，该值表示当前项目是否正在被关闭。
        /// </summary>
        public static bool IsProjectClosing { get; private set; }

        #region [Si]

        /// <summary>
        /// Single loader instance. LoadLastClosedProject and CanLoadLastClosedProject delegate to
        /// it, and LoadProjectCore calls its CleanFlagFile after a load completes.
        /// </summary>
        private static readonly LastClosedProjectLoader LastClosedProjectLoader = new LastClosedProjectLoader();

        /// <summary>
        /// 当前加载的FsProject。
        /// </summary>
        public static FsProject CurrentProject { get; private set; }

        #endregion [En]

        /// <summary>
        /// Lock on the open project file. LoadProject creates it after the upgrade succeeds and
        /// LoadProjectCore acquires it. CloseCurrentProject or any load failure releases it; the
        /// null-conditional release covers the case where no lock was ever created.
        /// </summary>
        private static ProjectLock _projectLock;
        /// <summary>
        /// HmiProject加载后事件
        /// </summary>
        public static event EventHandler<HmiProjectEventArgs> HmiProjectLoaded;
        /// <summary>
        /// The raisers pass a null sender because this is a static class. Each checks for
        /// subscribers first, so raising an event with none attached does nothing.
        /// </summary>
        private static void OnHmiProjectLoaded(HmiProjectEventArgs e)
        {
            if (HmiProjectLoaded != null) HmiProjectLoaded(null, e);
        }

        /// <summary>
        /// HmiProject被关系后事件
        /// </summary>
        public static event EventHandler<HmiProjectEventArgs> HmiProjectClosed;
        private static void OnHmiProjectClosed(HmiProjectEventArgs e)
        {
            if (HmiProjectClosed != null) HmiProjectClosed(null, e);
        }

        #region [Si] 正确计算 Build 窗口，是否是被编译后的窗口。增加 编译后是否被修改的属性 [En]

        /// <summary>
        /// Held only in memory with the service. CloseCurrentProject resets it to false, so it
        /// never outlives the project that was open.
        /// </summary>
        public static bool IsRecompileBuild { get; set; } = false;

        public static bool IsModifyPublicBuild { get; set; } = false;

        #endregion [En]

        /// <summary>
        /// FsProject加载后事件
        /// </summary>
        public static event EventHandler<FsProjectEventArgs> ProjectLoaded;
        /// <summary>
        /// FsProject正在被关闭前事件
        /// </summary>
        public static event EventHandler<FsProjectEventArgs> ProjectClosing;
        /// <summary>
        /// FsProject被关闭后事件
        /// </summary>
        public static event EventHandler<FsProjectEventArgs> ProjectClosed;
        /// <summary>
        /// FsProject引用时事件
        /// </summary>
        public static event EventHandler<FsProjectRefrenceEventArgs> ProjectRefrencing;

        /// <summary>
        /// Raised by LoadProjectCore after the HmiProject wrapper exists but before
        /// CurrentProject.EnableReference, so handlers receive both objects.
        /// </summary>
        private static void OnProjectRefrencing(FsProjectRefrenceEventArgs e)
        {
            if (ProjectRefrencing != null) ProjectRefrencing(null, e);
        }

        private static void OnProjectLoaded(FsProjectEventArgs e)
        {
            if (ProjectLoaded != null) ProjectLoaded(null, e);
        }

        private static void OnProjectClosing(FsProjectEventArgs e)
        {
            if (ProjectClosing != null) ProjectClosing(null, e);
        }

        /// <summary>
        /// Errors in the message window are cleared before the handlers run, so errors a
        /// ProjectClosed handler reports are kept.
        /// </summary>
        private static void OnProjectClosed(FsProjectEventArgs e)
        {
            //关闭工程时清除消息窗口错误信息
            Infrastructure.IoC.Resolve<Services.IErrorReportService>().ClearErrors();
            if (ProjectClosed != null) ProjectClosed(null, e);
        }


        /// <summary>
        /// 工程加载前事件
        /// </summary>
        public static event EventHandler<FsProjectEventArgs> ProjectLoading;
        /// <summary>
        /// Raised right after FsProject.Load assigns CurrentProject and before its items are
        /// loaded, so handlers see only the metadata.
        /// </summary>
        private static void OnProjectLoading(FsProjectEventArgs fsProjectEventArgs)
        {
            if (ProjectLoading != null) ProjectLoading(null, fsProjectEventArgs);
        }
        #endregion

        /// <summary>
        /// Exposed as a named service, so callers can query the current load or close stage by that
        /// name.
        /// </summary>
        [Service("ProjectService.GetProjectState")]
        public static ProjectState GetProjectState()
        { return _projectState; }


        /// <summary>
        /// Does not validate transitions; callers are responsible for setting the states in the
        /// right order.
        /// </summary>
        internal static void SetProjectState(ProjectState state)
        {
            _projectState = state;
        }

        /// <summary>
        /// 创建工程
        /// </summary>
        [Service("ProjectService.CreateProject")]
        public static void CreateProject()
        {
           
            // True means CloseCurrentProject must still ask about unsaved views. It becomes false
            // when that question has already been asked here.
            bool IscloseCurrentProject = true;
            ///判断UI是否已经打开，询问是否teachbox win102 104 849
            if (!CanCloseCurrentProject())///在更改状态以前添加，防止直接传入的状态为工程准备中导致FS立马置灰。
            {
                // CheckOpenedWindow shows the save dialog. A cancel stops creation before the
                // state changes, so a cancelled request never leaves the UI in the collecting
                // state.
                if (!CheckOpenedWindow())
                {
                    return;
                }
                IscloseCurrentProject = false;
            }

            // The previous state is kept so that a failed or cancelled wizard can restore it.
            ProjectState oldstate = GetProjectState();
            SetProjectState(ProjectState.CollectingInformation);
            //create project wizard
            IProjectCreateResult result;
            try
            {
                // The wizard runs as a named app service. If it throws, the catch restores the old
                // state and rethrows.
                result = AppService.Invoke<IProjectCreateResult>("CreateProjectWizard", true);
                SetProjectState(ProjectState.InformationCollected);
            }
            catch
            {
                SetProjectState(oldstate);
                throw;
            }


            // On success the current project is closed, skipping its prompt if the prompt already
            // ran above. The newly created file then loads through the normal LoadProject path,
            // with all its checks and upgrade steps.
            if (result.Success)
            {
                CloseCurrentProject(IscloseCurrentProject);
                LoadProject(result.ProjectFileName);
            }
            else
            {
                // A cancelled wizard restores the previous state and leaves the open project as it
                // was.
                SetProjectState(oldstate);
            }
        }

        /// <summary>
        /// 建立ApplicationData -> Global.txt文件
        /// 职责：
        /// 1.区分是否初次使用目前软件
        /// 
        /// 根据产品需求，除了日本产品用，其他地方都不用
        /// 
        /// </summary>
        [Service("ProjectService.CreateProject")]
        public static void UserInputFunc()
        {
            // Looks for Global.txt in a Torvoto folder under the roaming application-data folder.
            // If the file exists, this method does nothing; if it is missing, the user-info dialog
            // is shown.
            if (!File.Exists(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Torvoto", "Global.txt")))
            {

                UserInfoWindow userinputwindow = new UserInfoWindow 
                { Owner = WorkbenchSingleton.MainWindow, Icon = WorkbenchSingleton.MainWindow.Icon, Style = null };

                userinputwindow.ShowDialog();

                // If the dialog closes without a positive isResult, the main application window is
                // closed.
                if (!userinputwindow.isResult)
                {
                    WorkbenchSingleton.MainWindow.Close();
                }
            }
        }

        /// <summary>
        /// 根据产品需求，除了日本产品用，其他地方都不用
        /// </summary>
        [Service("ProjectService.CreateProject")]
        public static void GlobalOnlineFunc()
        {
            // Modal dialog owned by the main window; this method reads nothing back from it.
            GlobalOnlineWindow gbWindow = new GlobalOnlineWindow { Owner = WorkbenchSingleton.MainWindow, Icon = WorkbenchSingleton.MainWindow.Icon };
            gbWindow.ShowDialog();
        }

        /// <summary>
        /// 判断工程是否可以被加载。
        /// </summary>
        /// <param name="projectFileName"></param>
        /// <returns></returns>
        public static bool CanProjectLoaded(string projectFileName, out bool isDecrypt, out string password)
        {
            // The password settings are looked up in the directory that holds the project file.
            DirectoryName dirInfo = new FileName(projectFileName).GetParentDirectory();
            PasswordInfoDto passwordInfo = PasswordInfo.LoadFromFile(dirInfo);
            // Encryption counts as on only when the settings exist and their IsUse flag is set.
            // With no settings, the file is read as plain text.
            isDecrypt = passwordInfo != null && passwordInfo.IsUse;
            password = null;
            if (isDecrypt)
            {
                // A failed or cancelled password prompt rejects the load before the file is
                // changed.
                if (!VerifyPassword(dirInfo, out password)) return false;
                // The file is decrypted in place on disk, so the checks below and the later load
                // read plain content. A decryption failure surfaces as ProjectLoadException from
                // the helper.
                if (isOldEncryptVersion==true)
                {
                    DecryptProjectFile(projectFileName);
                }
                else
                {
                    DecryptProjectFile(projectFileName, password);
                }
            }
            try
            {
                // The checks run in order and stop at the first false: the file exists, no other
                // instance holds its lock, the project version is accepted, the software version
                // parses, and the OEM is compatible. On success the file is left decrypted on
                // purpose; the finally block of LoadProject re-encrypts it.
                if (File.Exists(projectFileName)
                    && !ProjectLock.IsLocked(projectFileName)
                    && FsProject.CheckVersion(projectFileName)
                    && CheckFsSoftwareVersionValid(projectFileName)
                    && CheckCompatible(projectFileName)) return true;
            }
            catch (ProjectLoadException)
            {
                // On ProjectLoadException the file is encrypted again with the same scheme before
                // the exception propagates, so it is not left in plain text.
                if (isDecrypt)
                {
                    if (isOldEncryptVersion==false)
                    {
                        EncryptProjectFile(projectFileName, password);
                    }
                    else
                    {
                        EncryptProjectFile(projectFileName);
                    }
                }
                throw;
            }
            catch (Exception)
            {
                // Any other exception from the checks is reported as a data error for this file.
                // Execution then falls through to re-encryption and a false result.
                MessageService.ShowMessage(StringParser.Parse("${res:ProjectLoading_FileDataError}").FormatWith(projectFileName));
            }
            // Reached when a check returned false or a non-load exception was caught. The load
            // will not happen, so the file is encrypted again here.
            if (isDecrypt)
            {
                if (isOldEncryptVersion==false)
                {
                    EncryptProjectFile(projectFileName, password);
                }
                else
                {
                    EncryptProjectFile(projectFileName);
                }
            }
            return false;
        }

        /// <summary>
        /// 检查工程中的FS软件版本是否和当前软件版本一致
        /// </summary>
        /// <param name="fileName">工程文件的 FileName</param>
        /// <returns>检查是否有效，无效将引发异常</returns>
        private static bool CheckFsSoftwareVersionValid(string fileName)
        {
            var fs = Assembly.GetExecutingAssembly().GetName().Version;
            var dto = DataContractSerializerHelper.LoadDto<FsProjectDto>(fileName);
            string projfsVersion = dto.SoftwareVersion;
            // Anything after the first hyphen is removed before parsing, so "3.1.14300-rc" becomes
            // "3.1.14300". A string that Version cannot parse throws, and CanProjectLoaded reports
            // that as a data error. Whenever the method returns normally, the result is true.
            projfsVersion = projfsVersion.Contains('-') ? projfsVersion.Split('-')[0] : projfsVersion;
            Version projVersion = new Version(projfsVersion);
            return true;
        }

        /// <summary>
        /// 兼容性检查
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool CheckCompatible(string fileName)
        {
            // Reset on every check, so a value left from an earlier file never carries into the
            // next load.
            globalBackupPath = string.Empty;
            var prjdto = DataContractSerializerHelper.LoadDto<FsProjectDto>(fileName);
            var oemName = prjdto.CompatibleOEM;
            // A project with no recorded OEM is handled by build type. An OEM build marked
            // mutually incompatible rejects it. Any other OEM build accepts it only if the HMI ID
            // read from HMI/System/ConnectInfo.cfg is in HMIConfigCollection. A non-OEM build
            // accepts it.
            if (oemName == null)
            {
                if (ProductInformation.IsOem && ProductInformation.IsMutualIncompatible)
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:SoftwareUnsupportHmiException}"));
                    return false;
                }
                else if (ProductInformation.IsOem && !ProductInformation.IsMutualIncompatible)
                {
                    string hmiConfigFolder = Path.Combine(Path.GetDirectoryName(fileName), "HMI", "System", "ConnectInfo.cfg");
                    HMIProjectInfo con = XmlFileModelBase<HMIProjectInfo>.TryLoadAsChild(hmiConfigFolder);

                    var hmiConfigInfo = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == con.ID);
                    if (hmiConfigInfo == null)
                    {
                        MessageService.ShowMessage(StringParser.Parse("${res:SoftwareUnsupportHmiException}"));
                        return false;
                    }
                }
            }
            else
            {
                // The project's OEM name is stored for the brand-type data layer before the
                // decision, whether or not the project is accepted.
                DAL.HMIBrandTypeDAL.OldProjectOEMName = oemName;
                var supportList = ProductInformation.SupportOEMID;
                // SupportOEMID is a comma-separated list, and its entries are compared exactly,
                // without trimming. With "A,B", a project OEM of "B" is accepted at once.
                if (supportList != null && supportList.Split(',').ToList().Contains(oemName))
                {
                    return true;
                }

                // A project whose OEM is outside that list is accepted only by an OEM build whose
                // own OemName equals it.
                if (ProductInformation.IsOem == false || !ProductInformation.OemName.Equals(oemName))
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:SoftwareUnsupportHmiException}"));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 加载FsProject。
        /// </summary>
        /// <param name="fileName">FsProject文件对应的路径。</param>
        /// <exception cref="ProjectLoadException">加载发生错误。</exception>
        public static void LoadProject(string fileName)
        {
            FileName projectName = new FileName(fileName);

            // Every step before the try returns or throws without closing the open project, so a
            // rejected file leaves the current project as it is.
            if (ProjectLock.IsLocked(projectName))
                throw new ProjectLoadException(ICSharpCode.Core.StringParser.Parse("${res:ProjectAlreadyLoadedException}").FormatWith(projectName));

            if (!File.Exists(projectName))
                throw new ProjectLoadException(ICSharpCode.Core.StringParser.Parse("${res:ProjectFileNotExistsException}").FormatWith(projectName));
            ///工程父路径超长度提示用户不能打开工程。
            if (Path.GetDirectoryName(fileName).Length > 90)
            {
                // The directory part of the path may have at most 90 characters. A longer one
                // shows a message and returns without throwing.
                Torvoto.Presentation.Services.MessageService.Show(null, ICSharpCode.Core.StringParser.Parse("${res:Open_ProjectDirectory_MoreLength}"), ICSharpCode.Core.StringParser.Parse("${res:系统提示}"));
                return;
            }
            bool notDecryptProject;
            string password;
            // notDecryptProject is true when the file was decrypted in place. From here on, the
            // finally block re-encrypts it on every exit from the try.
            if (!CanProjectLoaded(fileName, out notDecryptProject, out password)) return;
            try
            {
                //CloseCurrentProject 里面有提示询问。
                if (!CloseCurrentProject()) return;

                // Caches tied to the previous project are emptied before the new one loads: the
                // window model cache, graph thumbnails and graph info. Static references in
                // GraphCategory and AddressInfo are also dropped so they no longer hold the old
                // project's objects.
                CacheObject<System.Collections.Generic.Dictionary<Guid, HmiWindowModel>> HmiWindowCache = CacheManager.Instance.GetCache("BuildWindowModelInfos") as CacheObject<System.Collections.Generic.Dictionary<Guid, HmiWindowModel>>;
                if (HmiWindowCache != null && HmiWindowCache.GetCacheObject() != null)
                {
                    HmiWindowCache.GetCacheObject().Clear();
                }

                if (GraphCategory.thumbnailDic != null)
                {
                    GraphCategory.thumbnailDic.Clear();
                }

                if (GraphCategory.GraphInfoCacheDic != null)
                {
                    GraphCategory.GraphInfoCacheDic.Clear();
                }
                //这个静态实例没释放 这边清空引用 
                GraphCategory.HmiProject = null;
                AddressInfo.deviceServiceObj = null;
                AddressInfo.variableTagLibraryServiceObj =null;
                //执行新工程加载业务
                HmiProjectUpdater projectUpdater = IoC.Resolve<HmiProjectUpdater>();
                // The updater receives the decryption flag and password. If DoUpdate returns
                // false, the load ends quietly with no project loaded, and the file is still
                // re-encrypted.
                projectUpdater.Initialize(projectName, notDecryptProject, password);
                if (!string.IsNullOrEmpty(globalBackupPath) && !projectUpdater.GlobalBackup(globalBackupPath))
                {
                    return;
                }
                if (!projectUpdater.DoUpdate())
                {
                    return;
                }

                // The lock object is created only after the upgrade succeeds; LoadProjectCore
                // acquires it.
                _projectLock = new ProjectLock(projectName);
                // isGlobalMatic starts from the stored brand-type value when that table is valid.
                // A product whose OemName is not "306" then forces it to false. A "306" product
                // whose stored OEM name is "305" forces it to true. Example: OemName "306" with a
                // stored OEM name of "306" keeps the stored value.
                if (true == HMIBrandTypeDAL.IsValueBrandTypeTable())
                {
                    HMIBrandTypeDAL.isGlobalMatic = HMIBrandTypeDAL.GetBrandTypeInfo();
                }
                if( ProductInformation.OemName!= "306")
                {
                    HMIBrandTypeDAL.isGlobalMatic = false;
                }
                else if(true == HMIBrandTypeDAL.IsValueOemNameTable() && HMIBrandTypeDAL.GetOemNameInfo() == "305")
                {
                    HMIBrandTypeDAL.isGlobalMatic = true;
                }
                
                // The V2 tag dictionary is static, so it is cleared before loading; otherwise the
                // previous project's tags would remain.
                VariableTagManagerV2.VariableTagListItemV2Dic.Clear();
                LoadProjectCore(projectName);
                // After the project data loads, the flag is written back to the brand-type table.
                // For a "306" product, it is read again first when both tables are valid and the
                // stored OEM name is "306"; otherwise the current value is written. Any other
                // product writes false. The product's OEM name is stored afterwards.
                if (ProductInformation.OemName == "306")
                {
                    if (true == HMIBrandTypeDAL.IsValueBrandTypeTable())
                    {
                        if (true == HMIBrandTypeDAL.IsValueOemNameTable() && HMIBrandTypeDAL.GetOemNameInfo() == "306")
                        {
                            //如果304要打开305做的工程就用当前值;
                            //如果304要打开304做的工程就用数据库的值
                            HMIBrandTypeDAL.isGlobalMatic = HMIBrandTypeDAL.GetBrandTypeInfo();
                            HMIBrandTypeDAL.UpdataBrandTypeInfo(HMIBrandTypeDAL.isGlobalMatic);
                        }
                        else
                        {
                            //当304打开一个没有VAL的工程，isGlobalMatic用的还是当前工程的，需要遍历所有VAL点进行修改
                            HMIBrandTypeDAL.UpdataBrandTypeInfo(HMIBrandTypeDAL.isGlobalMatic);
                        }
                    }
                    else
                    {
                        HMIBrandTypeDAL.UpdataBrandTypeInfo(HMIBrandTypeDAL.isGlobalMatic);
                    }
                }
                else
                {
                    HMIBrandTypeDAL.UpdataBrandTypeInfo(false);
                }

                HMIBrandTypeDAL.UpdataOemNameInfo(ProductInformation.OemName);
                // The current language's SN is passed to the operation-log sync below.
                LanguageInfo curLanagauge = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                #region 升级功能
                // Each upgrade step runs if the project's software version has a major number
                // below 3, or a build number at or below that step's threshold. Example: 3.0.14300
                // skips the first three steps (14300 is above 14254, 13311 and 13769) but runs the
                // recipe sync (at most 14304) and the audio conversion (at most 14448). Any 2.x
                // version runs all five.
                if (projectUpdater.SoftVersion.Major < 3 || projectUpdater.SoftVersion.Build <= 14254)
                {
                    //删除原始缓存
                    CacheManager.Instance.RemoveCache("BuildWindowModelInfos");//升级需要修改.ops文件，导致缓存错乱
                    projectUpdater.UpdateOperationlogDataSync();
                }
                if (projectUpdater.SoftVersion.Major < 3 || projectUpdater.SoftVersion.Build <= 13311)
                {
                    projectUpdater.OperationlogDataSync(curLanagauge.SN);
                }
                if (projectUpdater.SoftVersion.Major < 3 || projectUpdater.SoftVersion.Build <= 13769)
                {
                    projectUpdater.VectorgraphDataSync();
                }
                //同步配方组
                if (projectUpdater.SoftVersion.Major < 3 || projectUpdater.SoftVersion.Build <= 14304)
                {
                    projectUpdater.RecipeComponentsDataSync();
                }
                //转换音频文件
                if (projectUpdater.SoftVersion.Major < 3 || projectUpdater.SoftVersion.Build <= 14448)
                {
                    try
                    {
                        // Audio conversion failures are logged and do not stop the load. Failures
                        // for single files are already caught inside the conversion.
                        ConvertFilesThroughFfmpeg(CurrentProject.AudioLib);
                    }
                    catch (Exception ex)
                    {
                        LoggingService.Error(ex);
                    }
                }
                #endregion
                ///只有在OpenProject菜单或Ctrl+O快捷键时，时设置为True。
                ///不用BuildBeforeOpenOther 方法, 
                ///客户知道未保存工程已经build，不知道工程是重新编译的方式进行build的。
                IsOpenProjectOther = true;
                // Reset to -1 for every newly opened project.
                LastBuildModelType = -1;
                // Usage info is recorded with the project name and HMI ID only after every load
                // and upgrade step has finished.
                UsageInfoHelper.CreateUsageInfo(CurrentProject.Name, CurrentProject.HMIInfo.ID);
            }
            catch (FsImageFileInvalidException ex)
            {
                // Recoverable load failures follow one pattern: clear CurrentProject, return to
                // ProjectNotLoaded, release the lock if one exists, and show a message instead of
                // throwing. The finally block still re-encrypts the file.
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();

                MessageService.ShowMessage(StringParser.Parse("${res:ProjectLoading_InvalidImageFile}").FormatWith(ex.Message));
                return;
            }
            catch (FsDllNotFoundException ex)
            {
                // A missing DLL closes the project, shows the missing path and terminates the
                // whole process.
                CloseCurrentProject();
                MessageService.ShowMessage(StringParser.Parse("${res:SoftwareLoading_FileLost}").FormatWith(ex.DllPath));
                Process pro = Process.GetCurrentProcess();
                pro.Kill();

                return;
            }
            catch (FsProjectFileLostException ex)
            {
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();

                MessageService.ShowMessage(StringParser.Parse("${res:ProjectLoading_FileLost}").FormatWith(ex.Path));
                return;
            }
            catch (DeviceConfigurationMissingException ex)
            {
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();

                MessageService.ShowMessage(ex.Message);
                return;
            }
            catch (FsDataErrorException ex)
            {
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();

                MessageService.ShowMessage(StringParser.Parse("${res:ProjectLoading_FileDataError}").FormatWith(ex.Message));
                return;
            }
            catch (FsDuplicateDataExcption ex)
            {
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();
                MessageService.ShowMessage(ex.Message);
                return;
            }
            catch (DataPortalException ex)
            {
                // CSLA data-portal failures wrap the real cause in BusinessException. The known
                // causes are unwrapped here and handled like the direct cases above.
                if (ex.BusinessException is FsProjectFileLostException)
                {
                    var businessException = (FsProjectFileLostException)ex.BusinessException;
                    CurrentProject = null;
                    SetProjectState(ProjectState.ProjectNotLoaded);
                    _projectLock?.ReleaseLock();

                    MessageService.ShowMessage(StringParser.Parse("${res:ProjectLoading_FileLost}").FormatWith(businessException.Path));
                    return;
                }
                if (ex.BusinessException is FsImageFileInvalidException)
                {
                    var businessException = (FsImageFileInvalidException)ex.BusinessException;
                    CurrentProject = null;
                    SetProjectState(ProjectState.ProjectNotLoaded);
                    _projectLock?.ReleaseLock();

                    MessageService.ShowMessage(StringParser.Parse("${res:ProjectLoading_InvalidImageFile}").FormatWith(businessException.ImageFilePath ?? businessException.Message));
                    return;
                }
                if (ex.BusinessException is FsImageFileDamagedException)
                {
                    var businessException = (FsImageFileDamagedException)ex.BusinessException;
                    CurrentProject = null;
                    SetProjectState(ProjectState.ProjectNotLoaded);
                    _projectLock?.ReleaseLock();

                    MessageService.ShowWarning(StringParser.Parse("${res:ProjectLoading_DamagedImageFile}").FormatWith(businessException.ImageFilePath ?? businessException.Message));
                    return;
                }
                // A duplicate driver arrives nested several levels deep: data portal, then
                // CallMethodException, then an inner exception, then a type initializer failure.
                // When that chain ends in FsDuplicateDriverException, the message names both
                // drivers and the process is killed.
                if (ex.BusinessException is DataPortalException)
                {
                    var businessException = (DataPortalException)ex.BusinessException;
                    if (businessException.InnerException is CallMethodException)
                    {
                        var callexception = (CallMethodException)businessException.InnerException;
                        if (callexception.InnerException?.InnerException is TypeInitializationException)
                        {
                            var initException = (TypeInitializationException)callexception.InnerException?.InnerException;
                            if (initException.InnerException is FsDuplicateDriverException)
                            {
                                var realException = (FsDuplicateDriverException)initException.InnerException;
                                MessageService.ShowMessage(StringParser.Parse("${res:SoftwareLoading_DuplicateDriver}").FormatWith(realException.OriginalDriver, realException.DuplicateDriver));
                                Process currentProcess = Process.GetCurrentProcess();
                                currentProcess.Kill();
                                return;
                            }
                        }
                    }

                    if (businessException.BusinessException is DeviceConfigurationMissingException)
                    {
                        var missingConfigException = (DeviceConfigurationMissingException)businessException.BusinessException;
                        CurrentProject = null;
                        SetProjectState(ProjectState.ProjectNotLoaded);
                        _projectLock?.ReleaseLock();

                        MessageService.ShowMessage(missingConfigException.Message);
                        return;
                    }
                }

                // Any other data-portal failure resets the load state and is rethrown to the
                // caller.
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();

                throw;
            }
            catch (Exception ex)
            {
                // The same duplicate-driver check applies to a type initializer failure wrapped
                // directly by any other exception.
                if (ex.InnerException is TypeInitializationException)
                {
                    var innerException = (TypeInitializationException)ex.InnerException;
                    if (innerException.InnerException is FsDuplicateDriverException)
                    {
                        var realException = (FsDuplicateDriverException)innerException.InnerException;
                        MessageService.ShowMessage(StringParser.Parse("${res:SoftwareLoading_DuplicateDriver}").FormatWith(realException.OriginalDriver, realException.DuplicateDriver));
                        Process currentProcess = Process.GetCurrentProcess();
                        currentProcess.Kill();
                        return;
                    }
                }
                // Any other failure resets the state and is rethrown.
                CurrentProject = null;
                SetProjectState(ProjectState.ProjectNotLoaded);
                _projectLock?.ReleaseLock();

                throw;
            }
            finally
            {
                // Runs on every exit from the try, including early returns and rethrows. It uses
                // the same scheme CanProjectLoaded used to decrypt.
                if (notDecryptProject)
                {
                    if (isOldEncryptVersion==false)
                    {
                        EncryptProjectFile(fileName, password);
                    }
                    else
                    {
                        EncryptProjectFile(fileName);
                    }
                }
            }
        }

        private static void LoadProjectCore(string fileName)
        {
            HmiProject hmiProject;
            // Everything until the dialog is disposed runs under a wait dialog that cannot be
            // cancelled. Its progress is split into two halves: loading items and enabling
            // references.
            using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(ICSharpCode.Core.StringParser.Parse("${res:LoadProject_DialogTitle}"), false, false))
            {
                // The lock is taken before any project data is read.
                _projectLock.Lock();

                SetProjectState(ProjectState.LoadingMetadata);

                // CurrentProject is assigned before the items load, so ProjectLoading handlers and
                // IsProjectOpened already see the new project.
                CurrentProject = FsProject.Load(fileName, true); //ouch !!! Reeentering !!!

                OnProjectLoading(new FsProjectEventArgs(CurrentProject));


                SetProjectState(ProjectState.MetadataLoaded);

                monitor.TaskName = null;
                using (var taskItemEventMonitor = monitor.CreateSubTask(0.5))
                {
                    // If loading the items throws, the key stays 0, because it is set back to 1
                    // only after the loaded events.
                    PropertyService.Set(OPEN_PROGRAM_FIRST, 0);
                    CurrentProject.LoadItems(taskItemEventMonitor);
                }
#region 工程从模板创建

                var statusService = Infrastructure.IoC.Resolve<IFsProjectStatusService>();
                // Template preparation runs once per project directory. The status service marks
                // the directory as prepared afterwards, so reopening skips the handler.
                if (!statusService.IsProjectPrepared(CurrentProject.ProjectDirectory))
                {
                    new ProjectFromTemplateHandler(CurrentProject.ProjectDirectory, CurrentProject.HMIInfo, Infrastructure.IoC.Resolve<IComponentAddressProviderFactory>()).Handle();
                    statusService.MarkProjectPrepared(CurrentProject.ProjectDirectory);
                }


#endregion



                // ProjectRefrencing is raised before EnableReference, so its handlers act before
                // references are enabled.
                hmiProject = new HmiProject(CurrentProject);
                OnProjectRefrencing(new FsProjectRefrenceEventArgs(hmiProject, CurrentProject));//设备实例化

                using (var taskReferenceMonitor = monitor.CreateSubTask(0.5))
                {
                    CurrentProject.EnableReference(hmiProject, taskReferenceMonitor); //OnHmiProjectLoadedEvent was handled in this method
                }

                // The HmiProjectLoaded and ProjectLoaded states are set one after the other. In
                // between, the window title changes to the product name and the file path.
                SetProjectState(ProjectState.HmiProjectLoaded);
                WorkbenchSingleton.Workbench.Title = FsConstants.ProductName + " - " + fileName;

                SetProjectState(ProjectState.ProjectLoaded);

                // Notifications go in this order: ProjectLoaded with the FsProject, then the path
                // is added to the recent list and the flag changes to 1, then HmiProjectLoaded
                // with the wrapper.
                OnProjectLoaded(new FsProjectEventArgs(CurrentProject));//WsV相关绑定工作
                RecentProjects.GetRecentProjects().Add(fileName);
                PropertyService.Set(OPEN_PROGRAM_FIRST, 1);
                OnHmiProjectLoaded(new HmiProjectEventArgs(hmiProject));
                #region [Si] FocusView
     
                WorkbenchSingleton.Workbench.WorkBenchThreadIdle += Workbench_WorkBenchThreadIdle;
                #endregion [En] FocusView

                PerfLog.StartPerfLog("Load Project WindowInfos Cache==>");
                // Window models are read in parallel and indexed by UniqueId; when two share an
                // id, the first one enumerated is kept. The dictionary is registered under the
                // same cache key that LoadProject emptied at its start.
                var ccc = HmiWindowModel.ParallelLoadWindows(hmiProject.ProjectInformation.ProjectDirectory);
                System.Collections.Generic.Dictionary<Guid, HmiWindowModel> temp = new System.Collections.Generic.Dictionary<Guid, HmiWindowModel>();
                foreach (var info in ccc)
                {
                    if (!temp.ContainsKey(info.UniqueId))
                    { temp.Add(info.UniqueId, info); }
                }
                CacheManager.Instance.AddCache("BuildWindowModelInfos", new CacheObject<System.Collections.Generic.Dictionary<Guid, HmiWindowModel>>(temp, true));
                PerfLog.EndPerfLog("Load Project WindowInfos Cache==>");

                // Alarm and event data for group 0 is cached in a static field.
                AlarmAndEventInfoDAL.AlarmAndEventDataCache = AlarmAndEventInfoDAL.GetListByGroupId(0);

            }

            //插播显示画面
            OpenInitWindow(hmiProject);

            //done
            LastClosedProjectLoader.CleanFlagFile();

            // Reset after each load that reaches this point.
            IsRememberCheck = false;

            //更新撤销次数、时间
            var autoRecoverOptions = IoC.Resolve<IAutoRecoverOptions>();
            // The undo/redo limits and the new-window position are copied from the current options
            // on each load.
            UndoRedoConfigManager.Instance.Config = new UndoRedoConfig()
            {
                AutoSaveInactive = autoRecoverOptions.AutoSaveInactive,
                MaxStep = autoRecoverOptions.MaxStep,
                ResetStep = autoRecoverOptions.ResetStep
            };

            var newWindowPositionOptions = IoC.Resolve<INewWindowPositionOptions>();
            OptionManager.Instance.NewWindowPosition = newWindowPositionOptions.NewWindowPosition;
        }

        #region FocusView
        private static void Workbench_WorkBenchThreadIdle(object sender, EventArgs e)
        {
        }
        #endregion
        private static void OpenInitWindow(HmiProject hmiProject)
        {
            if (CurrentProject != null) {
                var initWindowGuid = CurrentProject.HMIConfigInfo.GlobalConfigInfo.InitWindow;
                // The configured start window opens only when its GUID is not empty and the window
                // still exists in the project; otherwise nothing opens.
                if (!initWindowGuid.IsEmpty() && hmiProject.Services.WindowService.WindowManager.Exists(initWindowGuid))
                {
                    hmiProject.Services.WindowService.OpenOrActiveWindow(initWindowGuid);
                }
            }
        }
        /// <summary>
        /// 保存全部文档。
        /// </summary>
        public static void SaveCurrentProject()
        {
            // Runs the save-all command when a project is open; with none open it does nothing.
            if (CurrentProject != null)
            {
                var saveAllFiles = new SaveAllFiles();
                saveAllFiles.Run();
            }
        }

        /// <summary>
        /// 打开工程。
        /// </summary>
        public static void OpenProject()
        {
            // The filter lists files with the product's project extension first, then all files.
            var fileDialog = new OpenFileDialog
            {
                AddExtension = true,
                Filter = String.Format("{0} Project|*{1}|All Files|*.*", ProductInformation.ProductName, HmiPathManager.ProjectFileExtension),
                Multiselect = false,
                CheckFileExists = true
            };
            bool? result = fileDialog.ShowDialog();
            if (result == true)
            {
                try
                {
                    // Only ProjectLoadException is caught and shown. Other exceptions that
                    // LoadProject rethrows reach the caller of OpenProject.
                    LoadProject(fileDialog.FileName);
                }
                catch (ProjectLoadException ex)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ex.Message, ICSharpCode.Core.StringParser.Parse("${res:OpenProjectFailedCaption}"));
                }

            }
        }

        /// <summary>
        /// Loads and reports errors the same way as OpenProject, but without the file dialog.
        /// </summary>
        public static void OpenProjectWithPath(string FileName)
        {
            try
            {

                LoadProject(FileName);
            }
            catch (ProjectLoadException ex)
            {
                Torvoto.Presentation.Services.MessageService.Show(ex.Message, ICSharpCode.Core.StringParser.Parse("${res:OpenProjectFailedCaption}"));
            }
        }


        /// <summary>
        /// 工程另存为。
        /// </summary>
        public static void SaveTo()
        {
            // Requires an open project.
            if (CurrentProject == null)
            {
                throw new InvalidOperationException("CurrentProject is null.");
            }
            var saveAsViewModel = new SaveAsViewModel();
            var dialogResult = IoC.Resolve<IWindowManager>().ShowDialog(saveAsViewModel);
            // After the dialog is confirmed, the lengths of location and name are added without a
            // separator, and a sum above 90 stops the save. Example: an 80-character location and
            // a 12-character name give 92 and are refused.
            if (dialogResult.HasValue && dialogResult.Value)
            {
                //工程父路径超长度提示用户不能打开工程。
                if (saveAsViewModel.Model.Location.Length + saveAsViewModel.Model.Name.Length > 90)
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:Open_ProjectDirectory_MoreLength}"));
                    return;
                }

                // Free disk space is checked at the target location before anything is written.
                if (!DiskSpaceHelper.CheckDiskSpace(saveAsViewModel.Model.Location))
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:InsufficientDiskSpace}"));
                    return;
                }

                // Open documents are saved first, so the copy holds their current content.
                SaveCurrentProject();
                ///另存后不会进行重建。
                string newProjectFileName = CurrentProject.SaveTo(
                    saveAsViewModel.Model.Location, saveAsViewModel.Model.Name);

                // The new file opens only if SaveTo returned a name and the current project
                // closed. Its load goes through every check and upgrade step again.
                if (!string.IsNullOrEmpty(newProjectFileName) && CloseCurrentProject())
                {
                    LoadProject(newProjectFileName);
                }
            }
        }

        /// <summary>
        /// 判断当前工程是否可以关闭。
        /// </summary>
        /// <returns></returns>
        public static bool CanCloseCurrentProject()
        {
            // With no project, closing is allowed. Otherwise any dirty view blocks it, and no
            // prompt is shown.
            if (CurrentProject == null)
                return true;
            return !WorkbenchSingleton.Workbench.ViewContentCollection.Any(item => item.IsDirty);
        }

        /// <summary>
        /// 关闭当前FsProject。
        /// </summary>
        public static bool CloseCurrentProject(bool isOpenWindowCheck = true)
        {
            // Local copy of CurrentProject, so the later steps and events keep a reference after
            // the property is cleared.
            FsProject project = CurrentProject;

            if (project != null)
            {
                // CreateProject passes false when it has already asked this question. A cancel
                // here returns false and the project stays open.
                if (isOpenWindowCheck)
                {
                    if (!CheckOpenedWindow())
                    {
                        return false;
                    }
                }
                // The tag cache is cleared first, while the project's services are still
                // available.
                project.ProjectContext.Services.VariableTagLibraryService.ClearVariableTagCache();

                #region [Si] 正确计算 Build 窗口，是否是被编译后的窗口。初始化 编译后是否被修改的属性 [En]
                ///IsRecompileBuild变量一定要在内存中记录，直到转换燃料箱结束，
                ///不用工程保存这个状态，因为1.取消保存后，二次转换就失效；2两个批客户同时转燃料箱就可能共享一个文件导致混乱
                IsRecompileBuild = false;
                #endregion [En]

                // IsProjectClosing is true while the handlers run. If closing the macro view or a
                // ProjectClosing handler fails, the error is shown and the close is cancelled:
                // false is returned and the project stays loaded.
                IsProjectClosing = true;
                try
                {
                    project.ProjectContext.Services.MacroService.CloseMacroView();
                    OnProjectClosing(new FsProjectEventArgs(project));
                }
                catch (Exception exception)
                {
                    ICSharpCode.Core.MessageService.ShowException(exception);
                    return false;
                }

                // Captured before disposal so HmiProjectClosed can be raised with it. Its services
                // are disposed before references are disabled.
                IHmiProject hmiProject = project.ProjectContext; //note:may be invalidated since it is disposed later.//projref
                hmiProject.Services.Dispose();
                project.DisableReference();

                // Windows are closed after the services are disposed and before the lock is
                // released.
                CloseAllWindows();

                _projectLock?.ReleaseLock();

                // Cleared before the closed events, so their handlers see no open project.
                CurrentProject = null;
                WorkbenchSingleton.Workbench.Title = FsConstants.ProductName;

                OnProjectClosed(new FsProjectEventArgs(project));//note: reentering
                OnHmiProjectClosed(new HmiProjectEventArgs(hmiProject));

                IsProjectClosing = false;
            }
            // Returns true both after a close and when nothing was open.
            return true;
        }

        private static void CloseAllWindows()
        {
            if (WorkbenchSingleton.Workbench != null)
            {
                // The loop works on a snapshot, so windows that close during the loop cannot
                // disturb the enumeration.
                var array = WorkbenchSingleton.Workbench.WorkbenchWindowCollection.ToArray();
                foreach (var window in array)
                {
                    window.CloseWindow(true, false);
                }
            }
        }

        /// <summary>
        /// 报警事件列表服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentAddressLabelLib")]
        public static AddressLabelLibInfo GetCurrentAddressLabelLib()
        {
            // Like the other getters below, returns null when no project is open.
            return CurrentProject?.AddressLabelLib;
        }

        /// <summary>
        /// 音频列表服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentAudioLib")]
        public static AudioLibInfo GetCurrentAudioLib()
        {
            return CurrentProject?.AudioLib;
        }

        /// <summary>
        /// 宏文件服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentMacroLib")]
        public static MacroLibInfo GetCurrentMacroLib()
        {
            return CurrentProject?.MacroLib;
        }


        /// <summary>
        /// 图形文件服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentGraphLib")]
        public static GraphLibInfo GetCurrentGraphLib()
        {
            return CurrentProject?.GraphLib;
        }

        /// <summary>
        /// 界面信息配置服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentHMIConfigInfo")]
        public static HMIConfigInfo GetCurrentHMIConfigInfo()
        {
            return CurrentProject?.HMIConfigInfo;
        }

        /// <summary>
        /// 工程本地路径服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentProjectLocation")]
        public static string GetCurrentProjectLocation()
        {
            return CurrentProject?.ProjectDirectory;
        }

        /// <summary>
        /// 界面信息服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentHMIInfo")]
        public static HMIProjectInfo GetCurrentHMIInfo()
        {
            return CurrentProject?.HMIInfo;
        }

        /// <summary>
        /// 文本库信息文件服务
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentTextLib")]
        public static TextLibConfigInfo GetCurrentTextLib()
        {
            return CurrentProject?.TextLib;
        }

        [Service("GetCurrentSplashScreenConfig")]
        public static SplashScreenConfig GetCurrentSplashScreenConfig()
        {
            return CurrentProject?.SplashScreenConfig;
        }

        /// <summary>
        /// 关联工程界面横向分辨率
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentDisplayX")]
        public static int GetCurrentDisplayX()
        {
            // Either the project or its HMI info may be missing; in that case 0 is returned
            // instead of null.
            return CurrentProject?.HMIInfo?.GetActualDisplayX() ?? 0;
        }

        /// <summary>
        /// 关联工程界面纵向分辨率
        /// </summary>
        /// <returns></returns>
        [Service("GetCurrentDisplayY")]
        public static int GetCurrentDisplayY()
        {
            return CurrentProject?.HMIInfo?.GetActualDisplayY() ?? 0;
        }

        public static WatchAddressTableInfo GetWatchAddressTable()
        {
            return CurrentProject?.WatchAddressTable;
        }

        public static void LoadLastClosedProject(Action<string> load = null)
        {
            LastClosedProjectLoader.LoadLastClosedProject(load);
        }

        public static bool CanLoadLastClosedProject()
        {
            return LastClosedProjectLoader.CanLoadLastClosedProject();
        }
        /// <summary>
        /// Toggles protection. If protection is off, a password dialog runs and the file is
        /// encrypted. If it is on, the password must be verified, then the file is decrypted and
        /// the password settings are removed. Both branches need an open project.
        /// </summary>
        public static void EncryptProject()
        {
            PasswordInfo model = PasswordInfo.Instance;
            IWindowManager windowManager = IoC.Resolve<IWindowManager>();
            if (!model.IsUse)
            {
                EncryptPassword(model, windowManager);
            }
            else
            {
                string password;
                // The true argument tells the prompt that it was opened from this toggle.
                if (VerifyPassword(CurrentProject.ProjectDirectory, out password, true))
                {
                    if (isOldEncryptVersion==true)
                    {
                        DecryptProjectFile(CurrentProject.FileName);
                    }
                    else
                    {
                        DecryptProjectFile(CurrentProject.FileName, password);
                    }
                    DeletePasswordSettings();
                }
            }
        }
        /// <summary>
        /// Derives the key the same way as EncryptProjectFile(path, key): the public key encrypted
        /// with the password. Any failure, such as a wrong password or an unreadable file, becomes
        /// ProjectLoadException. The decrypted text overwrites the file in place.
        /// </summary>
        private static void DecryptProjectFile(string path, string password)
        {
            try
            {
                string encrytContent = File.ReadAllText(path);
                var encryptKey = Md5EncryptDecryptHelper.Encrypt(Md5EncryptDecryptHelper.PublicKey, password);
                var decrytContent = Md5EncryptDecryptHelper.Decrypt(encrytContent, encryptKey);
                File.WriteAllText(path, decrytContent);
            }
            catch (Exception)
            {
                throw new ProjectLoadException(StringParser.Parse("${res:FsProject_DecryptException}"));
            }
        }
        /// <summary>
        /// Old scheme: the fixed public key alone is the key.
        /// </summary>
        private static void DecryptProjectFile(string path)
        {
            try
            {
                string encrytContent = File.ReadAllText(path);
                var decrytContent = Md5EncryptDecryptHelper.Decrypt(encrytContent, Md5EncryptDecryptHelper.PublicKey);
                File.WriteAllText(path, decrytContent);
            }
            catch (Exception)
            {
                throw new ProjectLoadException(StringParser.Parse("${res:FsProject_DecryptException}"));
            }
        }
        /// <summary>
        /// The dialog reports success and the entered password. Any exception while it is shown
        /// counts as failure, with a null password.
        /// </summary>
        public static bool VerifyPassword(string dir, out string password, bool callByIsUse = false)
        {
            try
            {

                VerifyPasswordView verifyForm = new VerifyPasswordView(dir, callByIsUse)
                {
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                    ResizeMode = System.Windows.ResizeMode.NoResize,
                    Icon = ProductInformation.DefaultIcon,
                    Title = StringParser.Parse("${res:Project_VerifyPassword}")
                };

                verifyForm.ShowDialog();
                password = verifyForm.InputPassword;
                return verifyForm.WindowResult;
            }
            catch (Exception)
            {
                password = null;
                return false;
            }
        }
        /// <summary>
        /// If the settings file cannot be deleted, settings with IsUse set to false are saved
        /// instead.
        /// </summary>
        private static void DeletePasswordSettings()
        {
            string path = Path.Combine(CurrentProject.ProjectDirectory, PasswordInfo.RelativeConfigFileName);
            try
            {
                File.Delete(path);
            }
            catch (Exception)
            {
                PasswordInfo.Save(new PasswordInfoDto { IsUse = false });
            }
        }
        /// <summary>
        /// The file is encrypted only if the dialog returned true, using the password the dialog
        /// left in the model.
        /// </summary>
        private static void EncryptPassword(PasswordInfo model, IWindowManager windowManager)
        {
            InitPasswordViewModel initPasswordViewModel = new InitPasswordViewModel(model);
            var dialogResult = windowManager.ShowDialog(initPasswordViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (dialogResult == true)
            {
                EncryptProjectFile(CurrentProject.FileName, model.Password);
            }
        }
        /// <summary>
        /// Reads the whole file, encrypts it with a key derived from the public key and the given
        /// password, and writes the result back to the same path.
        /// </summary>
        public static void EncryptProjectFile(string projectName, string encryptKey)
        {
            string decrytContent = File.ReadAllText(projectName);
            var key = Md5EncryptDecryptHelper.Encrypt(Md5EncryptDecryptHelper.PublicKey, encryptKey);
            string encrytContent = Md5EncryptDecryptHelper.Encrypt(decrytContent, key);
            File.WriteAllText(projectName, encrytContent);
        }

        /// <summary>
        /// Uses the old scheme on the current project's file, so a project must be open.
        /// </summary>
        public static void EncryptProjectFile()
        {
            EncryptProjectFile(CurrentProject.FileName);
        }
        /// <summary>
        /// Old scheme: the text is encrypted with the public key directly.
        /// </summary>
        public static void EncryptProjectFile(string projectName)
        {
            string encrytContent = Md5EncryptDecryptHelper.Encrypt(File.ReadAllText(projectName), Md5EncryptDecryptHelper.PublicKey);
            File.WriteAllText(projectName, encrytContent);
        }

        /// <summary>
        /// 项目关闭时，检查是否有未关闭窗口，如果有则需验证转到相应窗口，如果确认没有关闭则不再进行操作，直接返回。
        /// </summary>
        /// <returns></returns>
        private static bool CheckOpenedWindow()
        {
            // With no project open, returns true without asking. Otherwise the dirty views are
            // listed by title in a 456×300 dialog. A true result saves everything; a null result
            // means cancel and returns false; false goes on without saving. In every case except
            // cancel, all windows are then closed.
            if (CurrentProject != null)
            {
                Collection<IViewContent> result = new Collection<IViewContent>();
                foreach (var item in WorkbenchSingleton.Workbench.ViewContentCollection)
                {
                    if (item.IsDirty)
                    {
                        result.Add(item);
                    }
                }
                if (result.Count > 0)
                {
                    var viewModel = new SaveViewContentViewModel();
                    viewModel.DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Project.SaveViewContentView.DisplayName}");
                    IWindowManager windowManager = IoC.Resolve<IWindowManager>();
                    viewModel.DataModel = new ObservableCollection<string>(result.Select((t) => t.TitleName));
                    var dialogResult = windowManager.ShowDialog(viewModel, null, WindowManagerSettings.GetNoResizeDialogSettings(456, 300));
                    if (dialogResult == true)
                    {
                        SaveCurrentProject();
                    }
                    else if (viewModel.DialogResult == null)
                    {
                        return false;
                    }
                }
                CloseAllWindows();
            }
            return true;
        }


        /// <summary>
        /// 调用ffmpeg转换音频文件
        /// </summary>
        /// <param name="audioLib"></param>
        private static void ConvertFilesThroughFfmpeg(AudioLibInfo audioLib)
        {
            // Each file is handled on its own; an exception for one file is logged and the loop
            // moves on.
            foreach (AudioFileInfo audioFileInfo in audioLib.FileCollection)
            {
                string filePath = Path.Combine(CurrentProject.ProjectDirectory, audioFileInfo.FileName);
                try
                {
                    string ffmpegPath = Path.Combine(PathManager.LibDirectory, @"ffmpeg/bin/ffmpeg.exe");
                    // Running ffmpeg with only an input prints the stream details to standard
                    // error and writes no output, so this run serves as a probe.
                    string ffmpegArguments = @"-i" + " \"" + filePath + "\"";

                    // 创建并配置进程启动信息
                    ProcessStartInfo processInfo = new ProcessStartInfo
                    {
                        FileName = ffmpegPath,
                        Arguments = ffmpegArguments,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    };

                    processInfo.StandardOutputEncoding = Encoding.UTF8;
                    processInfo.StandardErrorEncoding = Encoding.UTF8;

                    bool needConvert = false;
                    // Sample rates that are kept without conversion.
                    decimal[] validRates = { 8000, 11025, 12000, 16000, 22050, 32000, 44100, 48000 };
                    decimal sampleRate = 0;

                    using (Process process = new Process())
                    {
                        process.StartInfo = processInfo;

                        process.Start();

                        // Standard error is read to the end before WaitForExit, so the process
                        // cannot block on a full pipe while this side waits.
                        string output = process.StandardError.ReadToEnd();
                        string[] lines = output.Split('\n');
                        foreach (string line in lines)
                        {
                            if (line.Contains("Stream #0:0"))
                            {
                                // The rate is taken from five characters starting six before "Hz",
                                // on the first "Stream #0:0" line that contains one. Example:
                                // "..., 44100 Hz, ..." gives "44100", and "..., 8000 Hz" gives "
                                // 8000", trimmed to "8000". If no such line exists, the rate stays
                                // 0 and no conversion happens.
                                int hzIndex = line.IndexOf("Hz");
                                if (hzIndex != -1)
                                {
                                    sampleRate = Convert.ToDecimal(line.Substring(hzIndex - 6, 5).Trim());
                                    if (!validRates.Contains(sampleRate))
                                    {
                                        needConvert = true;
                                    }

                                    break;
                                }
                            }
                        }

                        process.WaitForExit();
                    }

                    if (needConvert)
                    {
                        // The nearest accepted rate is chosen; for example, 44000 becomes 44100.
                        decimal investigedSampleRate = FindClosestValue(validRates, sampleRate);
                        string audioBackupDirPath = Path.Combine(Path.GetDirectoryName(filePath), "audioBackup");
                        if (!Directory.Exists(audioBackupDirPath))
                        {
                            Directory.CreateDirectory(audioBackupDirPath);
                        }

                        // The original is moved into an audioBackup folder beside the file, and
                        // ffmpeg then writes the resampled version to the original path. The file
                        // name recorded in the audio library therefore still names the file.
                        string originAudioFileBackupPath = Path.Combine(audioBackupDirPath, Path.GetFileName(filePath));
                        // If a backup with the same name already exists, File.Move throws; the
                        // file is left unconverted and the catch logs the error.
                        File.Move(filePath, originAudioFileBackupPath);

                        ffmpegArguments = string.Format("-i \"{0}\" -ar {1} \"{2}\"", originAudioFileBackupPath, investigedSampleRate, filePath);
                        processInfo = new ProcessStartInfo
                        {
                            FileName = ffmpegPath,
                            Arguments = ffmpegArguments,
                            RedirectStandardOutput = true,
                            RedirectStandardError = true,
                            UseShellExecute = false,
                            CreateNoWindow = true
                        };

                        processInfo.StandardOutputEncoding = Encoding.UTF8;
                        processInfo.StandardErrorEncoding = Encoding.UTF8;

                        using (Process process = new Process())
                        {
                            process.StartInfo = processInfo;
                            process.Start();
                            process.WaitForExit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
            }
        }

        /// <summary>
        /// 找到数组中与输入值最接近的值
        /// </summary>
        /// <param name="array">存储要查找数组的数组</param>
        /// <param name="input">输入值</param>
        /// <returns>数组中与输入值最接近的值</returns>
        static decimal FindClosestValue(decimal[] array, decimal input)
        {
            // Starts from the first element, so the array must not be empty. A later value
            // replaces it only when it is strictly closer, so ties keep the earlier value.
            // Example: 10000 gives 11025 (difference 1025, against 2000 for 8000). 11512.5 is
            // equally far from 11025 and 12000 and gives 11025.
            decimal closest = array[0];
            decimal minDifference = Math.Abs(input - closest);

            foreach (decimal value in array)
            {
                decimal difference = Math.Abs(input - value);

                if (difference < minDifference)
                {
                    minDifference = difference;
                    closest = value;
                }
            }

            return closest;
        }
    }
}
