using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenviDor.Tests.Programs
{
    /// <summary>The stand-in endpoint with a small address space, open to user "operator" only.</summary>
    public sealed class OpcUaEndpoint : IDisposable
    {
        private readonly Process server;

        public OpcUaEndpoint() : this(" operator secret")
        {
        }

        internal OpcUaEndpoint(string userAndPassword)
        {
            var nodes = Path.Combine(MonoProcess.NewFolder(), "nodes.csv");
            File.WriteAllLines(nodes, new[]
            {
                "ns=2;s=Line1,i=85,Line1,Object,,",
                "ns=2;s=Line1.Speed,ns=2;s=Line1,Speed,Variable,Double,12.5",
            });
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "opc.tcp://localhost:" + port;
            server = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(MonoProcess.TestBin, "OpcUaServer.exe")}\" {port} \"{nodes}\"{userAndPassword}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            server.StandardOutput.ReadLine();
        }

        public string Url { get; }

        public void Dispose()
        {
            server.Kill();
            server.Dispose();
        }
    }

    public class OpcUaClientCoreTests : IClassFixture<OpcUaEndpoint>
    {
        private static readonly Assembly Program = Assembly.Load("opcua_client-core");
        private readonly OpcUaEndpoint endpoint;

        public OpcUaClientCoreTests(OpcUaEndpoint endpoint)
        {
            this.endpoint = endpoint;
        }

        private string Run(params string[] args)
        {
            ProgramRunner.Run(Program, args, out var output, out _);
            return output.Trim();
        }

        [Fact]
        public void PrintsTheServersOwnNodesWithTheirParents()
        {
            var nodes = JArray.Parse(Run("0", endpoint.Url, "false", "operator", "secret"));

            Assert.Equal(new[] { "ns=2;s=Line1|i=85|Object", "ns=2;s=Line1.Speed|ns=2;s=Line1|Variable" },
                nodes.Select(n => $"{n["NodeId"]}|{n["Organizes"]}|{n["NodeClass"]}"));
            Assert.Equal("Double", (string)nodes[1]["DataType"]);
        }

        [Fact]
        public void FullTraversalAlsoPrintsTheStandardNodes()
        {
            var nodes = JArray.Parse(Run("0", endpoint.Url, "TRUE", "operator", "secret"));

            Assert.Contains(nodes, n => (string)n["NodeId"] == "i=2253" && (string)n["BrowseName"] == "Server");
        }

        [Fact]
        public void AUserWithoutPasswordConnectsAnonymouslyAndIsRefused()
        {
            var error = JObject.Parse(Run("0", endpoint.Url, "false", "operator"));

            Assert.Equal("ERR_0001", (string)error["Code"]);
            Assert.Contains("BadIdentityTokenRejected", (string)error["Message"]);
        }

        [Fact]
        public void OptionOnePrintsTheNodeSetWithTheValues()
        {
            using (var anonymous = new OpcUaEndpoint(""))
            {
                var nodeSet = JObject.Parse(Run("1", anonymous.Url));

                Assert.Equal(3, ((JArray)nodeSet["Nodes"]).Count);
                Assert.Equal("12.5", (string)nodeSet["Values"]["ns=2;s=Line1.Speed"]);
            }
        }

        [Fact]
        public void MissingEndpointOrUnknownOptionIsAnArgumentError()
        {
            Assert.Equal("ERR_0000", (string)JObject.Parse(Run("0"))["Code"]);
            Assert.Equal("ERR_0000", (string)JObject.Parse(Run("2", endpoint.Url))["Code"]);
        }
    }
}
