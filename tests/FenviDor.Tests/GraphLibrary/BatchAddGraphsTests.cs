using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi.Project;
using FenviDor.HMI;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.GraphLibrary
{
    /// <summary>
    /// The "batch add graphs" command (055's BatchAddGraphsViewModel through BatchAddGraphs): every graph file of a folder goes into the
    /// project's graph library once, as a copy with an id of its own; a name the library holds is skipped. A graph renamed
    /// in the library (055's GraphLibViewModel.RenameGraph) takes its file along.
    /// </summary>
    [Collection("IDE host")]
    public class BatchAddGraphsTests
    {
        private static GraphInfo NewGraph(string folder, string name)
        {
            var graph = GraphInfo.CreateAsChild(Path.Combine(folder, name + ".fsvg"));
            graph.Name = name;
            graph.GraphConfigDir = folder;
            graph.Width = 40;
            graph.Height = 30;
            graph.Save();
            return graph;
        }

        [Fact]
        public void EachGraphFileOfAFolderIsAddedOnceToTheProjectLibrary()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // No project is open: the library's shapes then find their graphs by their own folder.
            container.RegisterInstance(Fake.Of<IHmiProjectService>(null));
            var root = MonoProcess.NewFolder();
            var source = Directory.CreateDirectory(Path.Combine(root, "source")).FullName;
            var pump = NewGraph(source, "Pump");
            NewGraph(source, "Valve");
            var library = GraphCategory.GetCurrentProjectCategory(Path.Combine(root, "project"));
            Directory.CreateDirectory(library.Dir);
            int skipped;

            Assert.Equal(2, BatchAddGraphs.AddGraphs(source, library, out skipped));
            Assert.Equal(0, skipped);
            Assert.Equal(new[] { "Pump", "Valve" }, library.ChildCategories.Select(c => c.Text).OrderBy(n => n));
            var copy = GraphInfo.FetchAsChild(Path.Combine(library.Dir, "Pump.fsvg"));
            Assert.Equal("Pump", copy.Name);
            Assert.NotEqual(pump.Id, copy.Id);
            Assert.Equal(40, copy.Width);

            Assert.Equal(0, BatchAddGraphs.AddGraphs(source, library, out skipped));
            Assert.Equal(2, skipped);
            Assert.Equal(2, library.ChildCategories.Count);
        }

        [Fact]
        public void ARenamedGraphsFileMovesToItsNewName()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>(null));
            var folder = MonoProcess.NewFolder();
            var graph = NewGraph(folder, "Pump");

            Assert.True(graph.RenameGraph("Valve"));

            Assert.False(File.Exists(Path.Combine(folder, "Pump.fsvg")));
            Assert.Equal("Valve", GraphInfo.FetchAsChild(Path.Combine(folder, "Valve.fsvg")).Name);
        }
    }
}
