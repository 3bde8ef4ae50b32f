using System.IO;
using FenviDor.HMI;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.GraphLibrary
{
    /// <summary>
    /// A graph's name (055's CreateGraphInfo, the new-graph, rename and add-to-favourites dialogs) is refused where its
    /// category holds a graph file of that name.
    /// </summary>
    [Collection("IDE host")]
    public class GraphNameTests
    {
        [Fact]
        public void ANameThatTheCategoryHoldsIsRefused()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
            var category = MonoProcess.NewFolder();
            File.WriteAllText(Path.Combine(category, "Pump" + GraphLibraryPaths.GraphFileExtension), "<Graph />");
            var graph = CreateGraphInfo.CreateAsChild();
            graph.CurrentCategoryDir = category;

            graph.Name = "Pump";
            Assert.Contains(graph.BrokenRulesCollection, r => r.Property == CreateGraphInfo.NameProperty.Name);

            graph.Name = "Valve";
            Assert.DoesNotContain(graph.BrokenRulesCollection, r => r.Property == CreateGraphInfo.NameProperty.Name);
        }
    }
}
