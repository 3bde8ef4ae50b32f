/*
 * Hooks project loading. Before a project loads, the variable-tag manager's initial flag is reset.
 * After load, the handler migrates alarm/event items from file to database and initializes both
 * tag managers. It then runs a one-time tag index fix and registers an initialized HMI
 * configuration service in the project's services.
 */
namespace FenviDor.HMI
{
    using Torvoto.Infrastructure;
    using FenviDor.DAL;
    using FenviDor.HMI.AlarmAndEventItems;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Project;

    using ICSharpCode.Core;

    public class InitializationTaskForConfigs : IInitializationTask
    {
        #region Public Methods and Operators

        public void Execute()
        {
            FsProjectService.ProjectLoading += this.FsProjectService_ProjectLoading;
            FsProjectService.ProjectLoaded += FsProjectService_ProjectLoaded;
        }

        #endregion

        #region Methods

        private void FsProjectService_ProjectLoading(object sender, FsProjectEventArgs e)
        {
            VariableTagManager.Instance.ResetInitialFlag();
        }

        private static void FsProjectService_ProjectLoaded(object sender, FsProjectEventArgs e)
        {
            // The null-conditional passes null when the project has no HMI configuration.
            AlarmAndEventUIItemHelper.MigrateItemsFromFileToDb(e.Project.HMIConfigInfo?.AlertAndEventConfigInfo);
            VariableTagManager.Instance.Initial();
            VariableTagManagerV2.Instance.Initial();

            var fixCommand = SystemSettingDAL.GetSystemSettingByKey("VariableTagIndexFixCommand");
            var hasVariableTagData = VariableTagDAL.IsVariableTagNodeData() || VariableTagV2DAL.IsVariableTagDetailsV2Data();
            // The fix runs only when the setting is empty and tag data exists. Example: empty
            // setting and existing V2 detail data run the fix; any non-empty setting skips it.
            if (string.IsNullOrEmpty(fixCommand) && hasVariableTagData)
            {
                var projectFix = new HmiProjectFix(e.Project.ProjectDirectory);
                // The wait dialog is disposed as soon as the fix returns.
                using (var progressMonitor = FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}"), false, false))
                {
                    projectFix.VariableTagIndexFix(progressMonitor);
                }
            }

            var services = e.Project.ProjectContext.Services;
            var hmiConfigurationService = IoC.Resolve<HmiConfigurationService>();
            // The service is initialized with the project's configuration before it is added, so
            // consumers never receive an uninitialized instance.
            hmiConfigurationService.Initialize(e.Project.HMIConfigInfo);
            services.AddService(typeof(IHmiConfigurationService), hmiConfigurationService);
        }

        #endregion
    }
}
