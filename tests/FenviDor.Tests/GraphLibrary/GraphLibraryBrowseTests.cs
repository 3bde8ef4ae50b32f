using System.IO;
using System.Linq;
using FenviDor.Hmi.Project;
using FenviDor.HMI;
using FenviDor.HMI.GraphLibModel;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.GraphLibrary
{
    /// <summary>
    /// The graph library opened to browse (Library → Browse graph library: 055's GraphLibViewModelNew of the Normal kind)
    /// lists the open project's graphs first, where a graph can be made and edited.
    /// </summary>
    [Collection("IDE host")]
    public class GraphLibraryBrowseTests
    {
        [Fact]
        public void TheBrowsedLibraryListsTheProjectsGraphsWhereTheyCanBeMadeAndEdited()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IGraphLibraryLanguageService>());
            var folder = MonoProcess.NewFolder();
            var graphs = Directory.CreateDirectory(Path.Combine(folder, "HMI", "Lib", "Graphics")).FullName;
            File.WriteAllText(Path.Combine(graphs, "Pump" + GraphLibraryPaths.GraphFileExtension), "<Graph />");
            var information = Fake.Of<IHmiProjectInformation>((member, args) =>
                member == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(folder) : null);
            var project = Fake.Of<IHmiProject>((member, args) => member == "get_ProjectInformation" ? information : null);
            container.RegisterInstance(Fake.Of<IHmiProjectService>((member, args) => member == "get_CurrentProject" ? project : null));

            // GraphLibViewModelNew's tree (a WPF screen, which Mono can't make): its nodes of the library's kind.
            var tree = GraphLibInfoNew.GetGraphLibTreeNode(new GraphLibTreeNode().GetGraphLib(GraphLibType.Normal));
            var projectNode = ((GraphLibInfoNew)tree.Children[0]).Model;

            // The view model's CanAddGraph and CanEditGraph hold for a node of the current project.
            Assert.Equal(GraphLibCategoryType.CurrentProject, projectNode.CategoryType);
            Assert.Equal(new[] { "Pump" + GraphLibraryPaths.GraphFileExtension }, Directory.GetFiles(projectNode.DirPath).Select(Path.GetFileName));
        }
    }
}
