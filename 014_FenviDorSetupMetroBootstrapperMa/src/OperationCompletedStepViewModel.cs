/*
 * Reacts to the WiX bootstrapper's detect, plan, apply and shutdown events to produce the final
 * wizard step's outcome and to carry out product-specific post-install and post-uninstall work.
 * The constructor resolves the roaming folder and the service name. When no OEM name is set, it
 * also copies the service-installer executable into that folder. After a successful apply or
 * shutdown, the handlers clear patch backups, then run the installer executable with install or
 * uninstall arguments and delete temp and state files. Every step writes a line to a shared log
 * file and swallows its own exceptions. In non-full display modes, each outcome shuts the main
 * view model down with an exit code.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.ServiceProcess;
using FenviDor.Setup.MetroBootstrapper.Main.Infrastructure;
using FenviDor.Setup.MetroBootstrapper.Main.Infrastructure.Native;
using FenviDor.Setup.MetroBootstrapper.Main.ViewModels.Steps.Interfaces;
using FenviDor.Setup.MetroBootstrapper.Main.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using VirtoCommerce.ManagementClient.Core.Infrastructure;
using VirtoCommerce.ManagementClient.Core.Infrastructure.Wizard;

namespace FenviDor.Setup.MetroBootstrapper.Main.ViewModels.Steps.Implementations
{
    /// <summary>
    /// Serves as the wizard's terminal step. Back-tracking is disabled and the step is always
    /// valid, so the only way forward is closing the bootstrapper.
    /// </summary>
    public class OperationCompletedStepViewModel : WizardStepViewModelBase, IOperationCompletedStepViewModel
    {
        private readonly BootstrapperApplication _installer;
        private readonly Engine _engine;
        private readonly IViewModelsFactory<IMainViewModel> _mainVmFactory;
        private readonly IProductInformation _productInformation;
        private string _message;
        private OperationResult _result;

        public string DowngradeLabel { get; private set; }
        public string LaunchSoftwareLabel { get; private set; }
        public string TextAfterFenviDorLogLinkLabel { get; private set; }
        /// <summary>
        /// Holds the current user's application-data folder joined with the product company name.
        /// WriteLog, UnInstallFunc, DeleteFileTxt and CopyServiceInstallFile all build their paths
        /// under it, so it must be set before any of them run.
        /// </summary>
        private string roamingPath = string.Empty;
        /// <summary>
        /// This field and serviceFileName stay empty unless SetServiceName matches one of its
        /// product name and title pairs. In that case every service lookup and install command
        /// below runs with an empty service name.
        /// </summary>
        private string serviceName = string.Empty;
        private string serviceFileName = string.Empty;
        string AICodeEditor = string.Empty;
        /// <summary>
        /// Turns the post-install launch on by default. The chained constructor runs this first, so
        /// callers can still switch it off later.
        /// </summary>
        public OperationCompletedStepViewModel()
        {            
            LaunchConfigurationWizard = true;
        }

        /// <summary>
        /// Order matters here: the injected members and roamingPath must be set before
        /// SetServiceName and CopyServiceInstallFile, because both read the engine and log under
        /// roamingPath.
        /// </summary>
        public OperationCompletedStepViewModel(BootstrapperApplication installer, Engine engine, IViewModelsFactory<IMainViewModel> mainVmFactory, IProductInformation productInformation)
            : this()
        {
            _installer = installer;
            _engine = engine;
            _mainVmFactory = mainVmFactory;
            _productInformation = productInformation;
            roamingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productInformation.ProductCompanyName);
            SubscribeToInstallationEvents();
            DowngradeLabel = string.Format(Resources.Downgrade, productInformation.ProductName);
            LaunchSoftwareLabel = string.Format(Resources.LaunchSoftware, productInformation.ProductName);
            TextAfterFenviDorLogLinkLabel = string.Format(Resources.TextAfterFenviDorLogLink, productInformation.ProductName);
            // OEM builds skip the service setup entirely, and the same empty-OemName test gates
            // the apply and shutdown work further down.
            if (string.IsNullOrEmpty(_productInformation.OemName))
            {
                SetServiceName(productInformation);
                CopyServiceInstallFile();
            }
        }

        /// <summary>
        /// Reads the bundle log path that the WiX engine publishes as a string variable. The second
        /// property reads a separately named variable for the product's own log.
        /// </summary>
        public string SDK_LogsUri
        {
            get { return _engine.StringVariables["WixBundleLog"]; }
        }

        public string FenviDor_LogsUri
        {
            get { return _engine.StringVariables["WixBundleLog_Studio"]; }
        }

        /// <summary>
        /// Subscribes once, for the lifetime of this view model, with no matching unsubscribe. The
        /// engine raises these events in detect, plan, apply, shutdown order.
        /// </summary>
        private void SubscribeToInstallationEvents()
        {
            _installer.DetectComplete += OnDetectComplete;
            _installer.PlanComplete += OnPlanComplete;
            _installer.ApplyComplete += OnApplyComplete;
            _installer.Shutdown += OnShutdown;
        }

        /// <summary>
        /// Set only from the restart flag in the apply-complete event, so it stays false until
        /// apply has finished.
        /// </summary>
        public bool NeedReboot { get; private set; }
        public bool DoReboot { get; set; }

        /// <summary>
        /// Acts on a Result that has already been set, by the code that handles detection, before
        /// this handler runs. A downgrade is only logged here, except in silent or passive runs,
        /// which exit immediately with the downgrade error code.
        /// </summary>
        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            switch (Result)
            {
                case OperationResult.Downgrade:
                    _engine.Log(LogLevel.Error, Resources.Downgrade);

                    // Any display mode other than Full has no user to read the final page, so the
                    // bootstrapper shuts down by itself instead.
                    if (_installer.Command.Display != Display.Full) 
                    {
                        _mainVmFactory.GetViewModelInstance().Shutdown(Convert.ToInt32(ErrorCode.DowngradeTooLowVersion));
                    }
                    break;
                case OperationResult.Cancelled:
                    Cancel();
                    break;
                case OperationResult.Failed:
                    Fail();
                    break;
            }
        }

        /// <summary>
        /// Detection outcomes already include Downgrade, so the planning stage only needs to react
        /// to cancel and failure.
        /// </summary>
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            switch (Result)
            {
                case OperationResult.Cancelled:
                    Cancel();
                    break;
                case OperationResult.Failed:
                    Fail();
                    break;
            }
        }

        /// <summary>
        /// Runs the product's post-apply work only for successful installs or uninstalls of non-OEM
        /// builds. It then records the engine status as the exit code and chooses the cancelled or
        /// failed state from that status.
        /// </summary>
        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            if (string.IsNullOrEmpty(_productInformation.OemName))
            {
                if (Result == OperationResult.SuccessfulInstall)
                {
                    WriteLog("OnApplyComplete Start InstallFunc===>");
                    DelectedPatchBackup(_productInformation);
                    InstallFunc();
                }
                else if (Result == OperationResult.SuccessfulUninstall)
                {
                    WriteLog("OnApplyComplete Start UnInstallFunc===>");
                    DelectedPatchBackup(_productInformation);
                    UnInstallFunc();
                    DeleteFileTxt();
                }
            }

            // Stores the HRESULT status before the silent shutdown below, so the process exit code
            // carries the engine's result. Zero means success.
            ExitCode = e.Status;
            if (_installer.Command.Display != Display.Full)
            {
                _engine.Log(LogLevel.Verbose, Resources.AutomaticallyExitForNonInteractiveMode);                
                _mainVmFactory.GetViewModelInstance().Shutdown(ExitCode);
            }

            // Any restart request other than None counts, so the launch option is hidden through
            // IsLaunchSoftwareAvailable.
            NeedReboot = e.Restart != ApplyRestart.None;
            // A failing status is treated as a cancel when the main view model recorded a user
            // cancel, and as a plain failure otherwise.
            if (!HResult.Succeeded(e.Status))
            {
                if (_mainVmFactory.GetViewModelInstance().Cancelled)
                {
                    Cancel();
                }
                else
                {
                    Fail();
                }
            }
        }

        /// <summary>
        /// When no reboot was chosen, repeats the same install or uninstall steps already run at
        /// apply-complete. InstallFunc skips the install command if the service is already running,
        /// and the uninstall steps tolerate missing items. It then optionally starts the installed
        /// program and tells the engine whether to restart or just close.
        /// </summary>
        private void OnShutdown(object sender, ShutdownEventArgs e)
        {
            if (string.IsNullOrEmpty(_productInformation.OemName))
            {
                // A chosen reboot skips this work, and the product launch below is skipped as
                // well.
                if (!DoReboot)
                {
                    if (Result == OperationResult.SuccessfulInstall)
                    {
                        WriteLog("OnShutdown Start InstallFunc===>");
                        DelectedPatchBackup(_productInformation);
                        InstallFunc();
                    }
                    else if (Result == OperationResult.SuccessfulUninstall)
                    {
                        WriteLog("OnShutdown Start UnInstallFunc===>");
                        DelectedPatchBackup(_productInformation);
                        UnInstallFunc();
                        DeleteFileTxt();
                    }
                }
            }

            // Launches the software manager after the bootstrapper exits
            if (!DoReboot && LaunchConfigurationWizard && Result == OperationResult.SuccessfulInstall)
            {
                try
                {
                    // The engine expands the bracketed bundle variables. For example, an install
                    // folder of C:\App and a relative path of bin\main.exe give
                    // C:\App\bin\main.exe.
                    string executablePath =  _engine.FormatString(@"[InstallFolder]\[MainExeRelativePath]");

                    if (File.Exists(executablePath))
                    {
                        var myProcess = new ProcessStartInfo(executablePath) 
                        { 
                            WorkingDirectory = _engine.FormatString(@"[InstallFolder]")
                        };
                        Process.Start(myProcess);
                    }
                }
                catch (Exception)
                {
                }
            }

            // The engine reads e.Result after this handler returns. Restart asks the engine to
            // reboot the machine, and Close lets it exit normally.
            e.Result = DoReboot ? Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Restart : Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Close;
        }

        /// <summary>
        /// Sets Result, and through it raises a change notification for every property. The extra
        /// IsLaunchSoftwareAvailable notification makes sure the launch option is refreshed.
        /// </summary>
        private void Cancel()
        {
            _engine.Log(LogLevel.Error, Resources.Cancelled);

            if (_installer.Command.Display != Display.Full)
            {
                _mainVmFactory.GetViewModelInstance().Shutdown(Convert.ToInt32(ErrorCode.UserCancelledInstall));
            }

            Result = OperationResult.Cancelled;
            OnPropertyChanged("IsLaunchSoftwareAvailable");
        }

        /// <summary>
        /// Unlike Cancel, this leaves Result unchanged. The shutdown exit code is whatever ExitCode
        /// holds at that moment, which is 0 if apply has not completed yet.
        /// </summary>
        private void Fail()
        {
            _engine.Log(LogLevel.Error, Properties.Resources.Failed);

            if (_installer.Command.Display != Display.Full)
            {
                _mainVmFactory.GetViewModelInstance().Shutdown(ExitCode);
            }
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override bool IsBackTrackingDisabled
        {
            get { return true; }
        }

        public override bool IsValid
        {
            get { return true; }
        }

        public override bool IsLast
        {
            get { return true; }
        }

        public string Message
        {
            get { return _message; }
            // An empty property name is the WPF convention for "all properties changed", so every
            // binding on the view re-reads its value.
            set { _message = value; OnPropertyChanged(""); }
        }

        /// <summary>
        /// Setting this is what drives the view. The handlers above branch on the value that the
        /// surrounding wizard code has stored here.
        /// </summary>
        public OperationResult Result
        {
            get { return _result; }
            set
            {
                _result = value;
                OnPropertyChanged(""); // Now for all the properties
                OnPropertyChanged("IsLaunchSoftwareAvailable");
            }
        }

        /// <summary>
        /// True only after a successful install that needs no restart. Cancelled, failed,
        /// uninstall, downgrade and reboot-pending outcomes all hide the launch option.
        /// </summary>
        public bool IsLaunchSoftwareAvailable
        {
            get { return _result == OperationResult.SuccessfulInstall && !NeedReboot; }
        }

        public int ExitCode { get; set; }

        public bool LaunchConfigurationWizard { get; set; }

        /// <summary>
        /// Deletes the roaming PatchBackup folder of the matching major version. The version is
        /// picked from the product title, so a title containing "3.0" uses the ProductName+"3"
        /// folder and one containing "2.0" uses the ProductName+"2" folder. Titles matching neither
        /// delete nothing.
        /// </summary>
        private void DelectedPatchBackup(IProductInformation productInformation)
        {
            try
            {
                // Recomputed locally with the same formula as the field, so the result equals
                // roamingPath.
                var roamingPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), productInformation.ProductCompanyName);

                WriteLog("ProductCompanyName===>" + productInformation.ProductCompanyName);
                WriteLog("ProductTitle===>" + productInformation.ProductTitle);
                if (string.IsNullOrEmpty(productInformation.OemName))
                {
                    if (productInformation.ProductTitle.Contains("FStudio") && productInformation.ProductTitle.Contains("3.0"))
                    {
                        string PatchBackupPath = Path.Combine(roamingPath, productInformation.ProductName + "3", "PatchBackup");
                        if (Directory.Exists(PatchBackupPath))
                        {
                            // A recursive delete removes the whole backup tree. An error anywhere
                            // inside it is logged by the catch below.
                            Directory.Delete(PatchBackupPath, true);
                        }
                    }
                    else if (productInformation.ProductTitle.Contains("FStudio") && productInformation.ProductTitle.Contains("2.0"))
                    {
                        string PatchBackupPath = Path.Combine(roamingPath, productInformation.ProductName + "2", "PatchBackup");
                        if (Directory.Exists(PatchBackupPath))
                        {
                            Directory.Delete(PatchBackupPath, true);
                        }
                    }
                }
            }
            catch (Exception erx)
            {
                WriteLog("DelectedPatchBackup Exception===>" + erx.ToString());
            }
        }

        /// <summary>
        /// Picks the service name and executable path from an exact ProductName match combined with
        /// a "2.0" title. Only the first matching branch applies, and any other combination leaves
        /// both fields empty.
        /// </summary>
        private void SetServiceName(IProductInformation productInformation)
         {
            try
            {
                if (string.IsNullOrEmpty(productInformation.OemName))
                {
                    if (productInformation.ProductName.Equals("FStudio-Development") && productInformation.ProductTitle.Contains("2.0"))
                    {
                        serviceName = "FSPatchUpdateD";
                        serviceFileName = _engine.FormatString(@"[InstallFolder]\bin\FSPatchUpdateD.exe");
                    }
                    else if (productInformation.ProductName.Equals("FStudio-Release") && productInformation.ProductTitle.Contains("2.0"))
                    {
                        serviceName = "FSPatchUpdateR";
                        serviceFileName = _engine.FormatString(@"[InstallFolder]\bin\FSPatchUpdateR.exe");
                    }
                    else if (productInformation.ProductName.Equals("FStudio") && productInformation.ProductTitle.Contains("2.0"))
                    {
                        serviceName = "FSPatchUpdate";
                        serviceFileName = _engine.FormatString(@"[InstallFolder]\bin\FSPatchUpdate.exe");
                    }
                    WriteLog("serviceName===>" + serviceName);
                    WriteLog("serviceFileName===>" + serviceFileName);
                }

            }
            catch (Exception ex)
            {
                WriteLog("SetServiceName Exception===>" + ex.ToString());
            }
        }


        /// <summary>
        /// Scans every installed service and compares names in lower case. Any exception, such as
        /// lacking rights to enumerate, is logged and reported as "not existing".
        /// </summary>
        public bool IsServiceIsExisted(string NameService)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController sc in services)
                {
                    if (sc.ServiceName.ToLower() == NameService.ToLower())
                    {
                        WriteLog(NameService + "===>Service Already Exists");
                        return true;
                    }
                }
                WriteLog(NameService + "===>Service Does Not Exist");
                return false;
            }
            catch (Exception ex)
            {
                WriteLog("IsServiceIsExisted Exception===>" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns true only when a service with this name exists and its status is neither Stopped
        /// nor Paused. Running or pending states count as started.
        /// </summary>
        public bool IsServiceIsExistedAndStart(string NameService)
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController sc in services)
                {
                    if (sc.ServiceName.ToLower() == NameService.ToLower())
                    {
                        WriteLog(NameService + "===>Service Already Exists");
                        // The status is read through a new controller built from the serviceName
                        // field rather than from the matched entry sc.
                        ServiceController context = new ServiceController(serviceName);
                        if (!(context.Status.Equals(ServiceControllerStatus.Stopped) || context.Status.Equals(ServiceControllerStatus.Paused)))
                        {
                            WriteLog(NameService + "===>Service Already Exists And Start");
                            return true;
                        }
                    }
                }
                WriteLog(NameService + "===>Service Does Not Exist Or Stopped");
                return false;
            }
            catch (Exception ex)
            {
                WriteLog("IsServiceIsExisted Exception===>" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Logs whether the service executable is present, but only uses that for the log line. The
        /// install command runs whenever the service is not found running.
        /// </summary>
        public void InstallFunc()
        {
            try
            {
                if (File.Exists(serviceFileName))
                {
                    WriteLog("serviceFileName===>Exists");
                }
                else
                {
                    WriteLog("serviceFileName===>Not found");
                }
                if (!IsServiceIsExistedAndStart(serviceName))
                {
                    // Builds the installer arguments as name, verb and install folder. For
                    // example, a service named Svc in C:\App gives "Svc install C:\App".
                    string argumentInstall = serviceName + " install " +_engine.FormatString(@"[InstallFolder]");
                    ExecuteExe(argumentInstall, _engine.FormatString(@"[InstallFolder]\bin"));
                }                
            }
            catch (Exception ex)
            {
                WriteLog("InstallFunc===>" + ex.Message);
            }
        }

        /// <summary>
        /// Runs the uninstall command only if the service is registered. It then removes the two
        /// temp folders under the installed Macro\AICodeEditor directory, each in its own try, so
        /// one failure does not stop the rest.
        /// </summary>
        public void UnInstallFunc()
        {
            try
            {
                if (IsServiceIsExisted(serviceName))
                {
                    string argumentInstall = serviceName + " Uninstall " +_engine.FormatString(@"[InstallFolder]");
                    // Points at the roaming ServiceInfo folder where the constructor copied the
                    // installer executable. ExecuteExe starts it from there, because the install
                    // folder may already be gone after uninstall.
                    string WorkingDirectory = Path.Combine(Path.Combine(roamingPath, _productInformation.ProductName + "2"), "ServiceInfo");
                    ExecuteExe(argumentInstall, WorkingDirectory);
                }
                WriteLog("开始删除CodeEditorTemp");
                string AICodeEditorInFolderPath = Path.Combine(_engine.FormatString("[InstallFolder]"), "Macro\\AICodeEditor\\CodeEditorTemp");
                WriteLog("CodeEditorTemp路径:" + AICodeEditorInFolderPath);
                if (Directory.Exists(AICodeEditorInFolderPath))
                {
                    string processName = "TheiaIDE";
                    try
                    {
                        WriteLog("停止TheiaIDE");
                        // Stops the named process with up to 5000 ms for a clean exit before
                        // killing it, so that its files in the temp folder can be deleted.
                        GracefullyTerminateProcess(processName, 5000); // 5秒超时
                    }
                    catch (Exception terminateProcessEx)
                    {
                        WriteLog("停止TheiaIDE失败:" + terminateProcessEx.Message);
                    }
                    WriteLog("检测到CodeEditorTemp路径:" + AICodeEditorInFolderPath);
                    try
                    {
                        WriteLog("开始删除:" + AICodeEditorInFolderPath);
                        Directory.Delete(AICodeEditorInFolderPath, true);
                    }
                    catch (Exception DeleteEx)
                    {
                        WriteLog("删除失败:" + DeleteEx.Message);
                    }
                }
                
                WriteLog("开始删除pluginPathTemp");
                string pluginPathFolderPath = Path.Combine(_engine.FormatString("[InstallFolder]"), "Macro\\AICodeEditor\\PluginPathTemp");
                WriteLog("pluginPathTemp路径:" + pluginPathFolderPath);
                if (Directory.Exists(pluginPathFolderPath))
                {
                    WriteLog("检测到pluginPathTemp路径:" + pluginPathFolderPath);
                    try
                    {
                        WriteLog("开始删除:" + pluginPathFolderPath);
                        Directory.Delete(pluginPathFolderPath, true);
                    }
                    catch (Exception DeleteEx)
                    {
                        WriteLog("删除失败:" + DeleteEx.Message);
                    }
                }
                
            }
            catch (Exception ex)
            {
                WriteLog("UnInstallFunc Exception===>" + ex.Message);
            }
        }

        /// <summary>
        /// Appends one timestamped line to logPub.txt in the roaming ProductName+"2" folder. Every
        /// failure is swallowed, so logging can never break the setup flow, even before that folder
        /// exists.
        /// </summary>
        private void WriteLog(string msg)
        {
            try
            {
                string strMessage = string.Format("{0} :"+"日志信息:{1}", DateTime.Now, msg) + "\r\n";
                File.AppendAllText(Path.Combine(Path.Combine(roamingPath, _productInformation.ProductName + "2"), "logPub.txt"), strMessage);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the two update-info text files and the copied installer executable. The service
        /// log is removed only when it has grown past 5 * 1024 * 1024 = 5,242,880 bytes, so a
        /// smaller log is kept.
        /// </summary>
        private void DeleteFileTxt()
        {
            var FilePath = Path.Combine(roamingPath, _productInformation.ProductName + "2");
            try
            {
                string txtFileInfo = Path.Combine(FilePath, "FSUpdateInfo.txt");
                if (File.Exists(txtFileInfo))
                {
                    File.Delete(txtFileInfo);
                }
            }
            catch (Exception ex)
            {
                WriteLog("DeleteFileTxt FSUpdateInfo Exception===>" + ex.Message);
            }
            try
            {
                string txtFileBackupInfo = Path.Combine(FilePath, "FSUpdateBackupInfo.txt");
                if (File.Exists(txtFileBackupInfo))
                {
                    File.Delete(txtFileBackupInfo);
                }
            }
            catch (Exception ex)
            {
                WriteLog("DeleteFileTxt FSUpdateBackupInfo Exception===>" + ex.Message);
            }
            try
            {
                string serviceFile = Path.Combine(FilePath, "ServiceInfo", "ServiceInstallation.exe");
                if (File.Exists(serviceFile))
                {
                    File.Delete(serviceFile);
                }
            }
            catch (Exception ex)
            {
                WriteLog("DeleteFileTxt ServiceInstallation Exception===>" + ex.Message);
            }
            try
            {
                string logServiceFile = Path.Combine(FilePath, "logService.txt");
                var fileInfo = new FileInfo(logServiceFile);
                if (fileInfo.Exists)
                {
                    if (fileInfo.Length > 5 * 1024 * 1024)
                    {
                        File.Delete(logServiceFile);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("DeleteFileTxt logService Exception===>" + ex.Message);
            }
        }

        /// <summary>
        /// Creates the roaming ServiceInfo folder if needed and copies ServiceInstallation.exe from
        /// the install folder's bin directory into it. This keeps a copy for UnInstallFunc after
        /// the install folder is removed.
        /// </summary>
        private void CopyServiceInstallFile()
        {
            try
            {
                string ServiceInfoPath = Path.Combine(Path.Combine(roamingPath, _productInformation.ProductName + "2"), "ServiceInfo");
                if(!Directory.Exists(ServiceInfoPath))
                {
                    Directory.CreateDirectory(ServiceInfoPath);
                }
                string ServiceInstallation = Path.Combine(ServiceInfoPath, "ServiceInstallation.exe");
                string ServiceInstallFile = Path.Combine(_engine.FormatString(@"[InstallFolder]\bin"), "ServiceInstallation.exe");
                if (File.Exists(ServiceInstallFile))
                {
                    // The true argument overwrites a copy left by an earlier run.
                    File.Copy(ServiceInstallFile, ServiceInstallation, true);
                    if (File.Exists(ServiceInstallation))
                    {
                        WriteLog("Copy Successful===>");
                    }
                }
                else
                {
                    WriteLog("ServiceInstallation is not Exists===>");
                }
            }
            catch (Exception ex)
            {
                WriteLog("CopyServiceInstallFile Exception===>" + ex.Message);
            }
        }
        /// <summary>
        /// Starts ServiceInstallation.exe elevated with the given arguments and blocks until it
        /// exits. Any start failure, including a declined elevation prompt, is only logged.
        /// </summary>
        public void ExecuteExe(string argument, string workingDirectory)
        {
            try
            {
                Process process = new Process();
                process.StartInfo.Arguments = argument;
                process.StartInfo.CreateNoWindow = false;
                // The runas verb takes effect only through the shell, which is why shell execution
                // is turned on.
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.WorkingDirectory = workingDirectory;
                // With shell execution the relative file name is looked up in WorkingDirectory, so
                // the caller's directory decides which copy runs.
                process.StartInfo.FileName = "ServiceInstallation.exe";
                process.StartInfo.Verb = "runas";
                process.Start();
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                WriteLog("An error occurred: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the file version of the installed main executable. If that fails, it falls back to
        /// the bundle's ProductVersion variable.
        /// </summary>
        private string GetVersion()
        {
            try
            {
                string mainExePath = _engine.FormatString(@"[InstallFolder]\[MainExeRelativePath]");
                WriteLog("mainExePath===>" + mainExePath);
                FileVersionInfo myFileVersion = FileVersionInfo.GetVersionInfo(mainExePath);
                WriteLog("FileVersion===>" + myFileVersion.FileVersion);
                return myFileVersion.FileVersion;
            }
            catch
            {
                return _engine.FormatString("[ProductVersion]");
            }
        }
         /// <summary>
         /// Asks each process with the given name to close its main window, then waits up to the
         /// timeout before killing it. An error on any process is logged and ends the loop for the
         /// remaining ones.
         /// </summary>
         public void GracefullyTerminateProcess(string processName, int timeoutMilliseconds = 5000)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(processName);

                foreach (Process process in processes)
                {
                    WriteLog($"找到进程: {process.ProcessName} (ID: {process.Id})");

                    // 尝试关闭窗口（这会发送WM_CLOSE消息）
                    process.CloseMainWindow();

                    // 等待进程退出，默认5秒超时
                    if (!process.WaitForExit(timeoutMilliseconds))
                    {
                        // 如果进程未响应，强制终止进程
                        process.Kill();
                        WriteLog($"进程未响应关闭请求，已强制终止: {process.ProcessName} (ID: {process.Id})");
                    }
                    else
                    {
                        WriteLog($"进程已正常关闭: {process.ProcessName} (ID: {process.Id})");
                    }
                }

                // An empty array only produces a log line, so callers cannot tell whether a
                // process was found.
                if (processes.Length == 0)
                {
                    WriteLog($"未找到名称为 '{processName}' 的进程");
                }
            }
            catch (Exception ex)
            {
                WriteLog("终止进程时出错: " + ex.Message);
            }
        }
    }
}
