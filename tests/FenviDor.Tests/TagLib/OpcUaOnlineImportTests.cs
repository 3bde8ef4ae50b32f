using System;
using System.Linq;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.TagLib
{
    /// <summary>The online OPC UA tag import (013 OPCUATagManager.GetVariableTagNodeInfoListByExe2, called by 056's
    /// OPCUAImportTagOnlineViewModel): opcua_client-core beside the library browses the stand-in endpoint with the
    /// command line NetPLCDetailsViewModel.GetServerParaOnline builds, and its nodes become the tag tree.</summary>
    [Collection("IDE host")]
    public class OpcUaOnlineImportTests : IClassFixture<OpcUaEndpoint>
    {
        private readonly OpcUaEndpoint endpoint;

        public OpcUaOnlineImportTests(OpcUaEndpoint endpoint)
        {
            this.endpoint = endpoint;
            // The tags are models, which take the event aggregator from IoC.
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void TheServersNodesBecomeTheTagTree()
        {
            var tags = OPCUATagManager.Instance.GetVariableTagNodeInfoListByExe2(Guid.NewGuid(), "0 " + endpoint.Url + " False \"operator\" \"secret\"");

            var line = Assert.Single(tags);
            Assert.Equal("Line1", line.Name);
            var speed = Assert.Single(line.SubVariableTags);
            Assert.Equal(new[] { "Speed", "Double", "ns=2;s=Line1.Speed" }, new[] { speed.Name, speed.DataType, speed.Id });
        }

        [Fact]
        public void TheProgramsErrorIsThrown()
        {
            var error = Assert.Throws<InvalidOperationException>(() =>
                OPCUATagManager.Instance.GetVariableTagNodeInfoListByExe2(Guid.NewGuid(), "0 " + endpoint.Url + " False \"operator\""));

            Assert.StartsWith("ERR_0001", error.Message);
        }
    }
}
