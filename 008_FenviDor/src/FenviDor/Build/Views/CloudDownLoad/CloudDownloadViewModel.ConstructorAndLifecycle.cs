/*
 * Prepares a cloud download screen. The constructor loads localized texts, the project's name and
 * paths, and two configuration files from the application folder. It builds a module filter that
 * starts with an "all" entry, adds each cloud-capable configuration, and preselects modules from
 * the local device's hardware configuration id and its sub-CPUs. After the view loads,
 * RefreshAsync runs the full load, and the box list comes through LoadBoxesAsync. Closing the
 * screen unsubscribes the module handler and deletes a fixed set of download files from Bin and
 * from each Subbin* folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Caliburn.Micro;
using ContinuousLinq;
using Torvoto;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.FBox;
using FenviDor.Hmi.Project;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;


namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// The order matters: SearchModel must exist with its "all" entry at index 0 before
        /// PopulateModules fills it. The preselection below then finds modules by comparing their
        /// content with configuration names.
        /// </summary>
        public CloudDownloadViewModel()
        {
            remarkHint = (string)ParseString(GetStringParser(), "${res:CloudDownLoad_RemarkHint}");
            pendingFilter = (string)ParseString(GetStringParser(), "${res:CloudDownLoad_PrepareTransfer}");
            hmiProject = (IHmiProject)GetCurrentProject(GetProjectService());

            boxNameMap = new Dictionary<string, string>();
            DisplayName = (string)ParseString(GetStringParser(), "${res:CloudDownLoad_CloudDownLoad}");
            CheckRecently();

            ProjectName = (string)GetProjectName(GetProjectInformation(hmiProject));

            BuildTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            FsVersion = GetAssemblyVersion(GetAssemblyName(GetResourceAssembly())).ToString();

            recentBoxesPath = Path.Combine((string)GetPathString(GetProjectDirectory(GetProjectInformation(hmiProject))), @"Settings\RecentDownloadBoxes.xml");
            // XElement.Load throws if a file is missing, so construction fails when either
            // configuration file is absent relative to the application base directory.
            configDocument = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\bin\hwindex.cfg"));

            // Only configurations accepted by IsCloudSupported become filter entries after the
            // "all" entry.
            var modules = ((IEnumerable<HMIConfig>)GetHmiConfigInstance()).Where(IsCloudSupported).ToList();

            var allModule = new SelectedModule();
            SetModuleContent(allModule, ParseString(GetStringParser(), "${res:CloudDownLoad_All}"));
            SearchModel = new BoxSearchModel()
            {
                Modules = new ObservableCollection<SelectedModule>()
                {
                    allModule
                }
            };
            modules.ForEach(PopulateModules);

            var currentProject = GetCurrentProject(GetProjectService());
            // If there is no current project or no device configuration, deviceHardwareVersion
            // stays null. The whole preselection is then skipped, and defaultSupportPid and
            // SupportPID keep their earlier values.
            var deviceConfiguration = currentProject == null
                ? null
                : GetDeviceConfiguration(GetLocalDevice3(GetDeviceService(GetServices(currentProject))));
            int? deviceHardwareVersion = deviceConfiguration == null
                ? null
                : GetHmiConfigId(deviceConfiguration);

            if (deviceHardwareVersion.HasValue)
            {
                defaultSupportPid = deviceHardwareVersion.Value;
                SupportPID = defaultSupportPid;

                var instance = (HMIConfig)GetHmiConfig3(GetHmiConfigInstance(), deviceHardwareVersion.Value);
                // The match uses exact ordinal string equality. A failed configuration lookup
                // leaves both selectedModule and instanceLabel null.
                var selectedModule = instance == null ? null : SearchModel.Modules.FirstOrDefault(module => string.Equals((string)GetModuleContent(module), (string)GetHmiConfigName(instance)));
                instanceLabel = instance == null ? null : (string)GetHmiConfigName(instance);

                // Build mode 2 skips checking the main configuration's module, and build mode 1
                // skips the sub-CPU block below.
                if (selectedModule != null && FsProjectService.ProjectBuildModeId != 2)
                {
                    selectedModule.IsChecked = true;
                }

                if (FsProjectService.ProjectBuildModeId != 1 && instance != null &&
                    instance.SubCPUs != null && GetSubCpuCount(instance.SubCPUs) > 0)
                {
                    var sb = new StringBuilder();

                    foreach (var subCPU in instance.SubCPUs)
                    {
                        // Every sub-CPU id goes into the string, even when no module matches its
                        // configuration name. For example, ids 3 and 7 give "3,7,", keeping the
                        // trailing comma.
                        sb.Append(GetSubCpuId(subCPU)).Append(",");
                        var module = SearchModel.Modules.FirstOrDefault(x => string.Equals((string)GetModuleContent(x), (string)GetHmiConfigName(GetHmiConfig3(GetHmiConfigInstance(), GetSubCpuId(subCPU)))));
                        if (module == null)
                            continue;
                        module.IsChecked = true;
                    }

                    currentBoxName = sb.ToString();
                }
            }

            IsProjectDownload = true;

            cachedConfig = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Device\HMI\HMI_index.cfg"));
        }

        void OnSearchModulesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsChecked changes matter here. isBusy stops re-entry, because this handler's
            // own writes to IsChecked raise the event again and must return at once.
            if (e.PropertyName != nameof(SelectedModule.IsChecked))
                return;

            var current = sender as SelectedModule;
            if (current == null || isBusy)
                return;

            isBusy = true;

            // The "all" entry is recognized by the same localized text the constructor gave it,
            // and its new state is copied to every module.
            if (string.Equals((string)GetModuleContent(current), (string)ParseString(GetStringParser(), "${res:CloudDownLoad_All}")))
            {
                SearchModel.Modules.ForEach(x => x.IsChecked = current.IsChecked);
            }
            else if (SearchModel.Modules != null && SearchModel.Modules.Count > 0)
            {
                int moduleCount = SearchModel.Modules.Count;
                int checkedCount = 0;
                int uncheckedCount = 0;
                // The loop starts at 1 because index 0 is the "all" entry. Example with "all" plus
                // three modules, all checked, when the user unchecks module 2: at i=2
                // uncheckedCount becomes 1, so "all" is unchecked and the loop stops. If "all" is
                // unchecked and modules 1 to 3 are all checked, then at i=3 checkedCount is 3,
                // which equals moduleCount - 1, so "all" is checked.
                for (int i = 1; i < moduleCount; i++)
                {
                    if (SearchModel.Modules[i].IsChecked)
                        ++checkedCount;
                    else
                        ++uncheckedCount;

                    if (SearchModel.Modules[0].IsChecked)
                    {
                        if (uncheckedCount > 0)
                        {
                            SearchModel.Modules[0].IsChecked = false;
                            break;
                        }
                    }
                    else if (checkedCount == moduleCount - 1)
                    {
                        SearchModel.Modules[0].IsChecked = true;
                    }
                    else if (checkedCount > 0 && uncheckedCount > 0)
                    {
                        // With "all" unchecked and a mixed state already seen, nothing can change,
                        // so the scan stops early.
                        break;
                    }
                }
            }

            isBusy = false;
            // The whole SearchModel is announced so bindings re-read the updated check states.
            NotifyOfPropertyChange(nameof(SearchModel));
        }

        protected override async void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // The full load (the list, the recent boxes, the model filter and the counts), as Refresh runs it.
            await RefreshAsync();
        }

        void ResetBoxes()
        {
            // Boxes is null until the first refresh, so the null-conditional call does nothing
            // before then.
            Boxes?.ForEach(ClearMismatchedSelection);
        }

        async Task RefreshBoxesAsync()
        {
            var boxes = await LoadBoxesAsync();

            Boxes = new ObservableCollection<OptionalBoxInfo>(boxes.Select(box => new OptionalBoxInfo { Box = box }))
                .Where(box => box != null);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Deactivation without closing keeps the handler subscriptions and the files on disk;
            // cleanup happens only on close.
            if (!close)
                return;

            foreach (var module in SearchModel.Modules)
            {
                module.PropertyChanged -= OnSearchModulesPropertyChanged;
            }

            var dir = (DirectoryName)GetProjectDirectory(GetProjectInformation(hmiProject));

            // Both the Bin folder and each Subbin* folder are directly under the project
            // directory.
            DeleteDownloadFiles(Path.Combine((string)GetPathString(dir), "Bin"));

            var dlls = new DirectoryInfo((string)GetPathString(dir)).GetDirectories("Subbin*");
            if (dlls == null || dlls.Length == 0)
                return;
            foreach (var dll in dlls)
            {
                DeleteDownloadFiles(dll.FullName);
            }
        }

        void DeleteDownloadFiles(string path)
        {
            // A missing directory is skipped. Inside an existing directory, File.Delete does not
            // throw for a file that is absent, so each listed name is removed only if present.
            if (!Directory.Exists(path)) return;

            File.Delete(Path.Combine(path, "fcs"));
            File.Delete(Path.Combine(path, "fds"));
            File.Delete(Path.Combine(path, "fgui"));
            File.Delete(Path.Combine(path, "floader"));
            File.Delete(Path.Combine(path, "Setup"));
            File.Delete(Path.Combine(path, "hwindex.cfg"));
            File.Delete(Path.Combine(path, "fupg"));
            File.Delete(Path.Combine(path, "realfplayerdemo"));
        }

        async Task<List<Box>> LoadBoxesAsync()
        {
            // The signed-in user's boxes come from the server (10.2 InitBoxes); the recent boxes
            // are picked out of them by serial number (9.2 Init). When the request yields null
            // (a handled server error), the list is empty rather than null.
            var boxes = await InitBoxes();

            if (boxes == null)
            {
                boxes = new List<Box>();
            }

            return boxes;
        }

        async Task RunAsync()
        {
            // After a 401 the stored session is cleared: sign in again.
            await CheckLoginAsync();
        }
    }
}
