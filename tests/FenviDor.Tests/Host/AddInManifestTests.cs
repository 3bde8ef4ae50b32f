using System;
using System.IO;
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Presentation.Services;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Host
{
    /// <summary>The add-in's manifest (052's FenviDor.addin) read by the stand-in host, and its start and commands.</summary>
    [Collection("IDE host")]
    public class AddInManifestTests
    {
        static readonly Lazy<ICSharpCode.Core.AddIn> Manifest = new Lazy<ICSharpCode.Core.AddIn>(() =>
            AddInHost.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenviDor.addin")));

        sealed class RecordingHelpService : IContextualHelpService
        {
            public int LocalHelpShown;

            public void ShowLocalHelp(string contextKey)
            {
            }

            public void ShowLocalHelp()
            {
                LocalHelpShown++;
            }
        }

        [Fact]
        public void HelpMenuCommandRunsAgainstTheServicesOfTheStart()
        {
            var container = DependencyResolverStartup.Start();
            var help = new RecordingHelpService();
            container.RegisterInstance<IContextualHelpService>(help);
            Assert.Equal("FenviDor", Manifest.Value.Name);

            Assert.True(AddInHost.RunCommand("Help/Help"));

            Assert.Equal(1, help.LocalHelpShown);
        }

        [Fact]
        public void StartGoesOnPastAFailingStepAndGivesTheWorkbenchThePads()
        {
            DependencyResolverStartup.Start();
            var loaded = Manifest.Value;
            var workbench = WorkbenchSingleton.Workbench;
            var failed = new System.Collections.Generic.List<string>();
            Action<string, Exception> onFailure = (id, e) => failed.Add(id);
            AddInHost.StepFailed += onFailure;
            try
            {
                WorkbenchSingleton.Workbench = new DefaultWorkbench();
                var reported = AddInHost.Start();

                Assert.Equal(failed, reported);
                Assert.DoesNotContain("UpdateAddInResources", reported);
                Assert.Contains(WorkbenchSingleton.Workbench.PadContentCollection, p => p.Class == "FenviDor.Project.ProjectBrowserPad");
            }
            finally
            {
                AddInHost.StepFailed -= onFailure;
                WorkbenchSingleton.Workbench = workbench;
            }
        }

        [Fact]
        public void ShowRootSettingIsOfferedOnlyWhereItsOwnerIsADesignSurface()
        {
            var loaded = Manifest.Value;
            Func<string, bool> holdsIt = path => AddInTree.GetTreeNode(path).Codons.Any(c => c.Id == "ShowRootSetting");

            // The designers' right-click menus hand their design surface as the owner (HMIWindowViewContent, GraphStatusViewContent).
            Assert.True(holdsIt("/AddIns/WindowDesigner/ContextMenu"));
            Assert.True(holdsIt("/AddIns/GraphDesigner/ContextMenu"));
            Assert.DoesNotContain(AddInTree.Paths.Where(p => p.StartsWith(AddInHost.MainMenuPath)), p => holdsIt(p));
        }

        [Fact]
        public void AnUnknownMenuCommandIsReported()
        {
            var loaded = Manifest.Value;

            Assert.Throws<TreePathNotFoundException>(() => AddInHost.RunCommand("File/NoSuchCommand"));
        }

        [Fact]
        public void TheAddInsClosingHandlerLetsTheHostCloseWithNoProjectAndStoresThePaneSizes()
        {
            var loaded = Manifest.Value;
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            PropertyService.InitializeService(dir, "CloseStepProperties");
            var sizesKey = typeof(FenviDor.View.TabControlChildrenSizeCacheProvider).FullName;
            var workbench = WorkbenchSingleton.Workbench;
            try
            {
                // The manifest's OnClosingHandlerCommand: with no project open it lets the host close, and stores the pane sizes.
                Assert.True(AddInHost.Close());
                Assert.Contains(sizesKey, File.ReadAllText(Path.Combine(dir, "CloseStepProperties.xml")));
            }
            finally
            {
                WorkbenchSingleton.Workbench = workbench;
            }
        }

        [Fact]
        public void CaliburnLooksServicesUpInTheProjectContainer()
        {
            var container = DependencyResolverStartup.Start();

            Assert.Same(container.Resolve<ILoggingService>(), Caliburn.Micro.IoC.Get<ILoggingService>());
            Assert.Same(IoC.Resolve<IStringParser>(), Caliburn.Micro.IoC.Get<IStringParser>());
        }
    }
}
