// Stand-in OPC UA endpoint: serves the address space of a file over the line protocol of stubs/Opc.Ua.Client (see Session.cs).
//   OpcUaServer <port> <nodes file> [user password]
// Each line of the nodes file: node id,parent node id,browse name,node class,data type,value. The standard nodes
// Root (i=84), Objects (i=85) and Server (i=2253, below Objects) are always there. With a user, only that user with
// that password may open a session.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace OpcUaServer
{
    internal static class Program
    {
        private class Node
        {
            public string Id, Parent, BrowseName, NodeClass, DataType, Value;
        }

        private static List<Node> nodes;
        private static string user, password;

        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: OpcUaServer <port> <nodes file> [user password]");
                return 1;
            }
            nodes = new List<Node>
            {
                new Node { Id = "i=84", Parent = "", BrowseName = "Root", NodeClass = "Object", DataType = "" },
                new Node { Id = "i=85", Parent = "i=84", BrowseName = "Objects", NodeClass = "Object", DataType = "" },
                new Node { Id = "i=2253", Parent = "i=85", BrowseName = "Server", NodeClass = "Object", DataType = "" },
            };
            nodes.AddRange(File.ReadAllLines(args[1]).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).Select(f => new Node
            {
                Id = f[0], Parent = f[1], BrowseName = f[2], NodeClass = f[3], DataType = f.Length > 4 ? f[4] : "", Value = f.Length > 5 ? f[5] : null,
            }));
            if (args.Length > 3)
            {
                user = args[2];
                password = args[3];
            }
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("listening on opc.tcp://localhost:" + args[0]);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false)))
            using (var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
            {
                var active = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var space = line.IndexOf(' ');
                    var verb = space < 0 ? line : line.Substring(0, space);
                    var argument = space < 0 ? "" : line.Substring(space + 1);
                    if (verb == "HELLO")
                    {
                        var identity = argument.Split('\t');
                        if (user != null && identity[0] == "")
                            writer.WriteLine("ERR BadIdentityTokenRejected anonymous sessions are not allowed");
                        else if (user != null && (identity[0] != user || identity.Length < 2 || identity[1] != password))
                            writer.WriteLine("ERR BadUserAccessDenied user name or password is wrong");
                        else
                        {
                            active = true;
                            writer.WriteLine("OK http://opcfoundation.org/UA/\turn:localhost:OpcUaServer");
                        }
                    }
                    else if (!active)
                        writer.WriteLine("ERR BadSessionNotActivated");
                    else if (verb == "BROWSE" && nodes.Any(n => n.Id == argument))
                    {
                        writer.WriteLine("OK");
                        foreach (var n in nodes.Where(n => n.Parent == argument))
                            writer.WriteLine(string.Join("\t", n.Id, n.BrowseName, n.BrowseName, n.NodeClass, n.DataType));
                        writer.WriteLine();
                    }
                    else if (verb == "READ" && nodes.Any(n => n.Id == argument && n.NodeClass == "Variable"))
                        writer.WriteLine("OK " + nodes.First(n => n.Id == argument).Value);
                    else
                        writer.WriteLine("ERR BadNodeIdUnknown " + argument);
                }
            }
        }
    }
}
