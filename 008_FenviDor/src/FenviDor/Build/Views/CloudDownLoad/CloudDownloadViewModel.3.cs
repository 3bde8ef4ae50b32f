/*
 * Sets up the cloud download screen: on construction it loads display strings, project
 * information, cached configuration files and a module list whose first entry is an "All" item,
 * followed by entries added per cloud-capable configuration. If the project's local device has a
 * configuration id, that configuration and its sub CPUs start out checked, depending on the
 * project build mode. Check-state changes on modules keep the "All" entry in step with the rest.
 * Closing the screen detaches those handlers and deletes generated build outputs from the
 * project's Bin and Subbin* folders.
 */
using Caliburn.Micro;
using Torvoto;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Project;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        public CloudDownloadViewModel()
        {
            remarkHint = (string)InvokeStringParse(GetStringParserService(), "${res:CloudDownLoad_RemarkHint}");
            prepareTransferText = (string)InvokeStringParse(GetStringParserService(), "${res:CloudDownLoad_PrepareTransfer}");
            hmiProject = (IHmiProject)GetCurrentProject(GetProjectService());
            downloadMap = new Dictionary<string, string>();
            DisplayName = (string)InvokeStringParse(GetStringParserService(), "${res:CloudDownLoad_CloudDownLoad}");
            LoadDownloadSettings();
            ProjectName = (string)GetProjectName(GetProjectInformation(hmiProject));
            BuildTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            FsVersion = GetAssemblyVersion(GetAssemblyName(GetResourceAssembly())).ToString();
            cacheKey = Path.Combine((string)ToPathString(GetProjectDirectory(GetProjectInformation(hmiProject))), "Settings\\RecentDownloadBoxes.xml");
            configRoot = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\Device\\HMI\\bin\\hwindex.cfg"));

            // Only configurations that pass SupportsCloud become selectable modules; the "All"
            // entry is created first so it stays at index 0, which OnModulePropertyChanged relies
            // on.
            var configs = ((IEnumerable<HMIConfig>)GetConfigCollectionInstance()).Where(SupportsCloud).ToList();
            SearchModel = new BoxSearchModel
            {
                Modules = new ObservableCollection<SelectedModule>
                {
                    new SelectedModule { Text = (string)InvokeStringParse(GetStringParserService(), "${res:CloudDownLoad_All}") }
                }
            };
            configs.ForEach(PopulateModules);

            // Stays null when there is no current project or its local device has no
            // configuration, and then no default selection or sub CPU list is set up.
            int? configurationId = null;
            var project = GetCurrentProject(GetProjectService());
            if (project != null)
            {
                var localConfiguration = FetchLocalConfiguration(FetchLocalDevice(GetDeviceService(GetHmiProjectServices(project))));
                if (localConfiguration != null)
                {
                    configurationId = ReadConfigurationId(localConfiguration);
                }
            }

            if (configurationId.HasValue)
            {
                defaultSupportPid = configurationId.Value;
                SupportPID = defaultSupportPid;
                var config = (HMIConfig)FetchHmiConfig(GetConfigCollectionInstance(), configurationId.Value);
                var selectedModule = config == null ? null : SearchModel.Modules.FirstOrDefault(module => module.Text == (string)ReadConfigName(config));
                allModulesLabel = config == null ? null : (string)ReadConfigName(config);

                // In build mode 2 the main configuration is not pre-checked, but its sub CPUs may
                // still be.
                if (selectedModule != null && FenviDor.Project.FsProjectService.ProjectBuildModeId != 2)
                {
                    selectedModule.IsChecked = true;
                }

                // Build mode 1 skips the sub CPUs entirely, so currentTab keeps its previous
                // value.
                if (FenviDor.Project.FsProjectService.ProjectBuildModeId != 1
                    && config != null
                    && config.SubCPUs != null
                    && CountSubCpus(config.SubCPUs) > 0)
                {
                    // currentTab gets every sub CPU id followed by a comma, so ids 3 and 5 produce
                    // "3,5," with a trailing separator.
                    StringBuilder sb = new StringBuilder();
                    foreach (var subCpu in config.SubCPUs)
                    {
                        sb.Append(ReadSubCpuId(subCpu));
                        sb.Append(",");
                        // Modules are matched by their display text, so a sub CPU is checked only
                        // if some module's Text equals its id as a string.
                        var cpu = SearchModel.Modules.FirstOrDefault(x => x.Text == ReadSubCpuId(subCpu).ToString());

                        if (cpu != null)
                        {
                            cpu.IsChecked = true;
                        }
                    }
                    currentTab = sb.ToString();
                }
            }

            IsProjectDownload = true;
            cachedConfigDocument = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\Device\\HMI\\HMI_index.cfg"));
        }

        void OnModulePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsChecked")
            {
                return;
            }

            var parent = sender as SelectedModule;
            // isInitialized guards against re-entry: the IsChecked writes below raise this event
            // again, and those nested calls must return at once instead of cascading.
            if (parent == null || isInitialized)
            {
                return;
            }

            isInitialized = true;
            if (parent.Text == (string)InvokeStringParse(GetStringParserService(), "${res:CloudDownLoad_All}"))
            {
                // Toggling "All" copies its state to every module, including itself.
                SearchModel.Modules.ForEach(item => item.IsChecked = parent.IsChecked);
            }
            else if (SearchModel.Modules != null && SearchModel.Modules.Count > 0)
            {
                var totalCpuNum = SearchModel.Modules.Count;
                var checkedNum = 0;
                var uncheckedNum = 0;
                // Starts at 1 to skip the "All" entry at index 0.
                for (var i = 1; i < totalCpuNum; i++)
                {
                    if (SearchModel.Modules[i].IsChecked)
                    {
                        checkedNum++;
                    }
                    else
                    {
                        uncheckedNum++;
                    }

                    // With "All" checked, the first unchecked module found is enough to clear it.
                    if (SearchModel.Modules[0].IsChecked)
                    {
                        if (uncheckedNum > 0)
                        {
                            SearchModel.Modules[0].IsChecked = false;
                            break;
                        }
                    }
                    else if (checkedNum == totalCpuNum - 1)
                    {
                        SearchModel.Modules[0].IsChecked = true;
                    }
                    else if (checkedNum > 0 && uncheckedNum > 0)
                    {
                        break;
                    }
                }
            }

            // Releasing the guard before the notification lets later user clicks be handled again.
            isInitialized = false;
            NotifyOfPropertyChange(() => SearchModel);
        }

        void ResetBoxes()
        {
            if (Boxes is not null)
            {
                // UpdateBoxSelection runs on each box; nothing happens when Boxes has not been
                // assigned.
                Boxes.ForEach(UpdateBoxSelection);
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Cleanup runs only when the screen is actually closing, not when it is just
            // deactivated.
            if (!close)
            {
                return;
            }

            foreach (var item in SearchModel.Modules)
            {
                // Detaching here keeps the modules from calling back into a closed view model.
                item.PropertyChanged -= OnModulePropertyChanged;
            }

            var projectDirectory = (DirectoryName)GetProjectDirectory(GetProjectInformation(hmiProject));
            DeleteBuildArtifacts(Path.Combine((string)ToPathString(projectDirectory), "Bin"));
            var dirInfo = new DirectoryInfo((string)ToPathString(projectDirectory));
            // Each subfolder of the project directory whose name starts with "Subbin" gets the
            // same artifact cleanup as Bin.
            var arrSub = dirInfo.GetDirectories("Subbin*");
            if (arrSub != null && arrSub.Length != 0)
            {
                for (var i = 0; i < arrSub.Length; i++)
                {
                    DeleteBuildArtifacts(arrSub[i].FullName);
                }
            }
        }

        #region 云下载

        private void DeleteBuildArtifacts(string dirPath)
        {
            // A folder that is missing is skipped, so projects that were never built close without
            // errors.
            if (!Directory.Exists(dirPath))
            {
                return;
            }

            // Deletes a fixed set of eight named outputs in the folder and leaves every other file
            // in place.
            DeleteFile(Path.Combine(dirPath, "fcs"));
            DeleteFile(Path.Combine(dirPath, "fds"));
            DeleteFile(Path.Combine(dirPath, "fgui"));
            DeleteFile(Path.Combine(dirPath, "floader"));
            DeleteFile(Path.Combine(dirPath, "Setup"));
            DeleteFile(Path.Combine(dirPath, "hwindex.cfg"));
            DeleteFile(Path.Combine(dirPath, "fupg"));
            DeleteFile(Path.Combine(dirPath, "realfplayerdemo"));
        }

        #endregion
    }
}
