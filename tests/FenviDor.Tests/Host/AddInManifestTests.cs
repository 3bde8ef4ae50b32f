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

        sealed class Holds : IConditionEvaluator
        {
            public bool IsValid(object owner, Condition condition) => true;
        }

        [Fact]
        public void AMenuItemRunsOnlyWhileItsConditionHolds()
        {
            DependencyResolverStartup.Start();
            var loaded = Manifest.Value;
            var zoom = FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.Instance;
            zoom.CurrentZoom = FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.DefaultZoom;

            // No designer is open: zooming in is skipped, not run against a designer that isn't there.
            Assert.False(AddInHost.RunCommand("Window/ZoomIn"));
            Assert.Equal(FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.DefaultZoom, zoom.CurrentZoom);

            // Once its condition holds (as with a designer open below the largest zoom), the item runs.
            var evaluator = AddInTree.ConditionEvaluators["ZoomIn"];
            AddInTree.ConditionEvaluators["ZoomIn"] = new Holds();
            try
            {
                Assert.True(AddInHost.RunCommand("Window/ZoomIn"));
                Assert.Equal(1.25, zoom.CurrentZoom);
            }
            finally
            {
                AddInTree.ConditionEvaluators["ZoomIn"] = evaluator;
                zoom.CurrentZoom = FenviDor.GraphicsDesigner.Extensions.Zoom.ZoomSettingInfo.DefaultZoom;
            }
        }

        [Fact]
        public void AnUnknownMenuCommandIsReported()
        {
            var loaded = Manifest.Value;

            Assert.Throws<TreePathNotFoundException>(() => AddInHost.RunCommand("File/NoSuchCommand"));
        }

        sealed class CancellingHandler : IClosingHandler
        {
            public bool Cancel => true;

            public void Run()
            {
            }
        }

        [Fact]
        public void CloseStepStopsAtAHandlerThatCancelsElseUnloadsTheWorkbenchAndSavesTheSettings()
        {
            var loaded = Manifest.Value;
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            PropertyService.InitializeService(dir, "CloseStepProperties");
            var sizesKey = typeof(FenviDor.View.TabControlChildrenSizeCacheProvider).FullName;
            var workbench = WorkbenchSingleton.Workbench;
            var handlers = AddInTree.GetTreeNode(AddInHost.ClosingHandlersPath).Codons;
            var cancelling = new Codon("Cancelling", null, caller => new CancellingHandler());
            int unloaded = 0;
            EventHandler onUnloaded = (sender, e) => unloaded++;
            WorkbenchSingleton.WorkbenchUnloaded += onUnloaded;
            try
            {
                handlers.Insert(0, cancelling);
                Assert.False(AddInHost.Close());
                Assert.Equal(0, unloaded);
                Assert.Same(workbench, WorkbenchSingleton.Workbench);
                Assert.False(PropertyService.Contains(sizesKey));

                // The manifest's OnClosingHandlerCommand: with no project open it lets the host close, and stores the pane sizes.
                handlers.Remove(cancelling);
                Assert.True(AddInHost.Close());
                Assert.Equal(1, unloaded);
                Assert.Null(WorkbenchSingleton.Workbench);
                Assert.Contains(sizesKey, File.ReadAllText(Path.Combine(dir, "CloseStepProperties.xml")));
            }
            finally
            {
                handlers.Remove(cancelling);
                WorkbenchSingleton.WorkbenchUnloaded -= onUnloaded;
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
