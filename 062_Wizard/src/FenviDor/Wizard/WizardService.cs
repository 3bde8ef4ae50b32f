/*
 * Exposes project creation as a static entry point registered under a service name. Each call
 * resolves a WizardManager and delegates to it. Remembered dialog values carry over only if the
 * container returns the same manager instance.
 */
using FenviDor.Services.Fs;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace FenviDor.Wizard
{
    public static class WizardService
    {
        [Torvoto.Core.Service("CreateProjectWizard")]
        public static IProjectCreateResult CreateProjectWizard()
        {
            var wizardManager = Torvoto.Infrastructure.IoC.Resolve<WizardManager>();
            return wizardManager.CreateProject();
        }
    }
}
