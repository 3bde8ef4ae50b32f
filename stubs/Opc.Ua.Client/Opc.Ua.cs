// Stand-in for the OPC UA stack (types of namespace Opc.Ua), as far as Torvoto.Opc.Ua.Client calls it.
using System;

namespace Opc.Ua
{
    /// <summary>The class of a node, with the values of the OPC UA specification.</summary>
    public enum NodeClass
    {
        Unspecified = 0, Object = 1, Variable = 2, Method = 4, ObjectType = 8, VariableType = 16, ReferenceType = 32, DataType = 64, View = 128,
    }

    /// <summary>A node id in its text form, e.g. "i=85" or "ns=2;s=Line1.Speed".</summary>
    public class NodeId
    {
        public NodeId(string text)
        {
            Text = text ?? throw new ArgumentNullException(nameof(text));
        }

        public string Text { get; }

        /// <summary>The namespace index: the number after "ns=", 0 without one.</summary>
        public ushort NamespaceIndex => Text.StartsWith("ns=") ? ushort.Parse(Text.Substring(3, Text.IndexOf(';') - 3)) : (ushort)0;

        public override string ToString() => Text;
    }

    public static class ObjectIds
    {
        public static readonly NodeId ObjectsFolder = new NodeId("i=85");
    }

    /// <summary>What a browse returns for each node below the browsed one.</summary>
    public class ReferenceDescription
    {
        public NodeId NodeId { get; set; }
        public string BrowseName { get; set; }
        public string DisplayName { get; set; }
        public NodeClass NodeClass { get; set; }
        /// <summary>The data type of a variable ("Double", "Boolean", ...), empty for other nodes.</summary>
        public string DataType { get; set; }
    }

    public class DataValue
    {
        public object Value { get; set; }
    }

    /// <summary>Who opens the session: anonymous, or a user name with its password.</summary>
    public class UserIdentity
    {
        public UserIdentity() { }

        public UserIdentity(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }
        public string Password { get; }
    }

    /// <summary>A bad status from the server, e.g. BadUserAccessDenied.</summary>
    public class ServiceResultException : Exception
    {
        public ServiceResultException(string statusCode, string message) : base(statusCode + ": " + message)
        {
            StatusCode = statusCode;
        }

        public string StatusCode { get; }
    }
}
