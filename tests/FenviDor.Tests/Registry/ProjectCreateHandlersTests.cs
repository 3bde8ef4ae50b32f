using System;
using System.Collections.Generic;
using System.IO;
using FenviDor.HMI.Formula;
using FenviDor.HMIWizard;
using FenviDor.Hmi;
using FenviDor.Tests.Programs;
using Torvoto;
using Unity;
using Xunit;

namespace FenviDor.Tests.Registry
{
    /// <summary>
    /// The new-project wizard's creator (HMIProjectCreator, resolved by the wizard) is given every named
    /// IHmiProjectCreateHandler through the wizard registry's IEnumerable registration, and runs each on the new project; the formula registry's
    /// handler writes the new project's empty recipe library.
    /// </summary>
    public class ProjectCreateHandlersTests
    {
        private readonly string _dir = MonoProcess.NewFolder();

        [Fact]
        public void TheCreatorGetsTheFormulaHandlerWhichWritesTheRecipeLibrary()
        {
            var container = new UnityContainer();
            HmiWizardUnityRegistry.Register(container);
            FormulaUnityRegistry.Register(container);
            // What the creator's constructor is given for its handlers (its other services, the host's, name WPF types).
            var handlers = container.Resolve<IEnumerable<IHmiProjectCreateHandler>>();
            Directory.CreateDirectory(_dir);
            var projectFile = new FileName(Path.Combine(_dir, "Line1.fsp"));
            foreach (var handler in handlers)
                handler.ProjectCreated(projectFile);

            Assert.IsType<FormulaProjectCreateHandler>(Assert.Single(handlers));
            Assert.True(File.Exists((string)HmiPathManager.Formula.GetFormulaLibraryConfigFileName(new DirectoryName(_dir))));
        }
    }
}
