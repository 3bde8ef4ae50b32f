/*
 * Project loader that opens a file through the project service unless startup conditions block it.
 * It does nothing while auto-recovery is pending, or while an update service exists and is closing
 * the application for install.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.AutoRecover;
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Update;
using ICSharpCode.SharpDevelop.Project;

namespace FenviDor.AddIn.Commands.File
{
    class LoadFsProject:  IProjectLoader
    {
        public void Load(string fileName)
        {
            if (IoC.Resolve<IHmiAutoRecoverStatus>().NeedRecovering)
            {
              
                return;
            }
            IUpdateService least = IoC.Resolve<IUpdateServiceProvider>().UpdateService;
            if (least == null || !least.ClosingForInstall)
            {
                try
                {
                    FsProjectService.LoadProject(fileName);
                }
                catch (ProjectLoadException ex)
                {
                    // A failed load becomes a warning dialog; any other exception propagates to
                    // the caller.
                    MessageService.ShowWarning((ex).Message);
                }
            }
        }
    }
}
