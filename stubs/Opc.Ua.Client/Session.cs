// Stand-in for the OPC UA stack's client session (Opc.Ua.Client.Session). It speaks a plain line protocol over TCP with
// the stand-in endpoint stubs/OpcUaServer instead of OPC UA binary:
//   HELLO <user>\t<password>  ->  OK <namespace uri>\t...   |  ERR <status>
//   BROWSE <node id>          ->  OK, then one line per node: id\tbrowse name\tdisplay name\tnode class\tdata type, then an empty line
//   READ <node id>            ->  OK <value>               |  ERR <status>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Opc.Ua.Client
{
    public class Session : IDisposable
    {
        private readonly TcpClient tcp;
        private readonly StreamReader reader;
        private readonly StreamWriter writer;

        private Session(TcpClient tcp)
        {
            this.tcp = tcp;
            var stream = tcp.GetStream();
            reader = new StreamReader(stream, new UTF8Encoding(false));
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        }

        public string Endpoint { get; private set; }

        public IList<string> NamespaceUris { get; private set; }

        /// <summary>Connects to "opc.tcp://host:port" and activates the session with the identity.</summary>
        public static async Task<Session> Create(string endpointUrl, UserIdentity identity)
        {
            var uri = new Uri(endpointUrl);
            if (uri.Scheme != "opc.tcp")
                throw new ServiceResultException("BadTcpEndpointUrlInvalid", endpointUrl);
            var tcp = new TcpClient();
            try
            {
                await tcp.ConnectAsync(uri.Host, uri.Port == -1 ? 4840 : uri.Port);
            }
            catch (SocketException e)
            {
                tcp.Dispose();
                throw new ServiceResultException("BadNotConnected", e.Message);
            }
            var session = new Session(tcp) { Endpoint = endpointUrl };
            try
            {
                var answer = session.Ask("HELLO " + identity?.UserName + "\t" + identity?.Password);
                session.NamespaceUris = answer.Split('\t');
                return session;
            }
            catch
            {
                session.Dispose();
                throw;
            }
        }

        /// <summary>The nodes that the node organizes or holds (forward hierarchical references).</summary>
        public IList<ReferenceDescription> Browse(NodeId nodeId)
        {
            Ask("BROWSE " + nodeId);
            var result = new List<ReferenceDescription>();
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
            {
                var f = line.Split('\t');
                result.Add(new ReferenceDescription
                {
                    NodeId = new NodeId(f[0]), BrowseName = f[1], DisplayName = f[2],
                    NodeClass = (NodeClass)Enum.Parse(typeof(NodeClass), f[3]), DataType = f[4],
                });
            }
            return result;
        }

        public DataValue ReadValue(NodeId nodeId) => new DataValue { Value = Ask("READ " + nodeId) };

        private string Ask(string request)
        {
            writer.WriteLine(request);
            var answer = reader.ReadLine() ?? throw new ServiceResultException("BadConnectionClosed", Endpoint);
            if (answer.StartsWith("ERR "))
            {
                var parts = answer.Substring(4).Split(new[] { ' ' }, 2);
                throw new ServiceResultException(parts[0], parts.Length > 1 ? parts[1] : request);
            }
            return answer.Length > 3 ? answer.Substring(3) : "";
        }

        public void Close() => Dispose();

        public void Dispose()
        {
            reader.Dispose();
            writer.Dispose();
            tcp.Dispose();
        }
    }
}
