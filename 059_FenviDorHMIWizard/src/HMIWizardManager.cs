/*
 * Opens the HMI project wizard for callers. CreateHMIProject shows the wizard as a modal dialog,
 * pre-filled with the name and location, and wraps the outcome in a child wizard result. Check
 * asks the user for confirmation when a project file already exists at the target path. The window
 * manager is taken from Caliburn.Micro's IoC, with the application resolver as fallback.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi;
using FenviDor.Wizard;
using System;
using System.IO;
using System.Windows;
using IoCResolver = Torvoto.Infrastructure.IoC;
namespace FenviDor.HMIWizard
{
    public class HMIWizardManager
    {
        private readonly IDependencyResolver _dependencyResolver;

        public HMIWizardManager([NotNull] IDependencyResolver dependencyResolver)
        {
            if (dependencyResolver == null)
            {
                throw new ArgumentNullException("dependencyResolver");
            }

            _dependencyResolver = dependencyResolver;
        }

        public IChildWizardResult CreateHMIProject(string name, string location)
        {
            IChildWizardResult result = null;

           
            var wizardViewModel = _dependencyResolver.Resolve<HMIWizardViewModel>();
            wizardViewModel.ProjectName = name;
            wizardViewModel.ProjectLocation = location;
            var windowManager = GetWindowManager();
            result = null;
            // Only an explicit true from ShowDialog counts as success. False or null reports
            // failure with no file name.
            if (windowManager.ShowDialog(wizardViewModel) == true)
            {
                result = new ChildWizardResult(true, wizardViewModel.ProjectFileName);
            }
            else
            {
                result = new ChildWizardResult(false, null);
            }

            return result;
        }

        /// <summary>
        /// Returns true when no file exists at location\name\name plus the project extension, or
        /// when the user answers Yes. For example, name Line1 under C:\Work checks
        /// C:\Work\Line1\Line1&lt;ext&gt;.
        /// </summary>
        public bool Check(string name,string location)
        {
            if (File.Exists(Path.Combine(location , name + @"\" + name + HmiPathManager.ProjectFileExtension)))
            {
                if (
                    Torvoto.Presentation.Services.MessageService.Show(
                        ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.ProjectExistTip}"),
                        ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"),
                        MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        protected virtual Caliburn.Micro.IWindowManager GetWindowManager()
        {
            try
            {
                return Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>();
            }
            catch
            {
                return IoCResolver.Resolve<Caliburn.Micro.IWindowManager>();
            }
        }

        /// <summary>
        /// Resolved once, when the type is first initialized.
        /// </summary>
        public static readonly HMIWizardManager Instance = IoCResolver.Resolve<HMIWizardManager>();
    }
}
