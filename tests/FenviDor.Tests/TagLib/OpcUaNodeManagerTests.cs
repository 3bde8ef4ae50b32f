using System.IO;
using System.Linq;
using FenviDor.DAL;
using FenviDor.HMI.Controls;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.TagLib
{
    /// <summary>The OPC UA node manager (019 OPCUANodeTreeViewModel, opened by OPCUANodeService): the chosen server's
    /// nodes of the project database as a tree (OPCUANodeTreeInfo.LoadData), deleted, exported and imported through
    /// OPCUAServerDAL.</summary>
    [Collection("IDE host")]
    public class OpcUaNodeManagerTests
    {
        [Fact]
        public void TheServersNodesAreShownDeletedExportedAndImported()
        {
            // The tree info is a model, which takes the event aggregator from IoC.
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            IoC.Initialize(new UnityDependencyResolver(container));
            var folder = MonoProcess.NewFolder();
            Assert.True(DALInit.InitDBFile(folder));
            OPCUAServerDAL.SaveOPCUAServer("Service1", "", "opc.tcp://localhost", "", "4840", "False", "", "", "S1", "");
            OPCUAServerDAL.InsertNode("Line1", "ns=1;i=1", OPCUANodeTreeViewModel.RootOrganizes, null, null, "Object", "S1", null);
            OPCUAServerDAL.InsertNode("Speed", "ns=1;i=2", "ns=1;i=1", null, null, "Variable", "S1", null);
            var manager = new OPCUANodeTreeViewModel();
            var file = Path.Combine(folder, "nodes.json");

            var line = manager.LoadNodes().OPCUANodes.Single();
            manager.ExportTo(file);
            manager.DelAllLabel();
            var afterDelete = manager.LoadNodes().OPCUANodes.Count;
            manager.ImportFrom(file);

            Assert.Equal("S1", manager.SelectedServer);
            Assert.Equal(new[] { "Line1", "Speed" }, new[] { line.BrowseName, line.ChildrenNodes.Single().BrowseName });
            Assert.Equal(0, afterDelete);
            var imported = manager.LoadNodes().OPCUANodes.Single();
            Assert.Equal("ns=1;i=2", imported.ChildrenNodes.Single().NodeIdStr);
        }
    }
}
