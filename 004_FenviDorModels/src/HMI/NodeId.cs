using System;
using System.Globalization;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Identifier of an OPC UA node: a namespace index and a numeric or string identifier, written in the
    /// OPC UA text form "ns=2;i=5" (no "ns=" part for namespace 0) as the project database keeps it.
    /// </summary>
    [Serializable]
    public class NodeId
    {
        public NodeId() : this(0u, 0)
        {
        }

        public NodeId(uint value, ushort namespaceIndex)
        {
            Identifier = value;
            NamespaceIndex = namespaceIndex;
        }

        /// <summary>Reads the text form ("ns=2;i=5", "i=5", "ns=1;s=Name").</summary>
        public NodeId(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            var rest = text.Trim();
            if (rest.StartsWith("ns=", StringComparison.Ordinal))
            {
                var end = rest.IndexOf(';');
                if (end < 0) throw new FormatException("Not a node id: " + text);
                NamespaceIndex = ushort.Parse(rest.Substring(3, end - 3), CultureInfo.InvariantCulture);
                rest = rest.Substring(end + 1);
            }
            if (rest.StartsWith("i=", StringComparison.Ordinal))
                Identifier = uint.Parse(rest.Substring(2), CultureInfo.InvariantCulture);
            else if (rest.StartsWith("s=", StringComparison.Ordinal))
                Identifier = rest.Substring(2);
            else
                throw new FormatException("Not a node id: " + text);
        }

        public ushort NamespaceIndex { get; set; }

        /// <summary>A uint for a numeric node id, a string for a string one.</summary>
        public object Identifier { get; set; }

        public OPCUAIdentifierType IdType => Identifier is string ? OPCUAIdentifierType.String : OPCUAIdentifierType.Numeric;

        public static NodeId Parse(string text) => new NodeId(text);

        public string Format()
        {
            var id = (IdType == OPCUAIdentifierType.String ? "s=" : "i=") + Convert.ToString(Identifier, CultureInfo.InvariantCulture);
            return NamespaceIndex == 0 ? id : "ns=" + NamespaceIndex.ToString(CultureInfo.InvariantCulture) + ";" + id;
        }

        public override string ToString() => Format();
    }
}
