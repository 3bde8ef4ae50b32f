/*
 * Backs a tip dialog whose Ok action opens a memory-clearing dialog for the current project. The
 * project service's IsOpenSystemOptimize flag is set while that dialog is shown, so a repeated Ok
 * does nothing until it closes.
 */
using Caliburn.Micro;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Build.Views;
using FenviDor.Hmi.Services;
using FenviDor.View;

namespace FenviDor.Hmi.SystemPerformance
{
    public sealed class SystemTipViewModel : Screen
    {
        public SystemTipViewModel()
        {
            this.DisplayName = "提示";
        }

        private SystemTipView tipView;

        public override object GetView(object context = null)
        {
            // Each GetView call builds a new view, and only the latest one is kept in tipView.
            tipView = new SystemTipView();
            return tipView;
        }

        public void Ok()
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }

            // ShowDialog blocks until the dialog closes, so the flag stays true for the dialog's
            // whole lifetime and is cleared afterwards.
            if (!HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize)
            {
                HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize = true;
                var clearMemVm = new ClearMemoryViewModel();
                IoC.Resolve<IWindowManager>().ShowDialog(clearMemVm, null, WindowManagerSettings.GetMainShowDialogSettings());
                HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize = false;
            }
        }
    }
}
