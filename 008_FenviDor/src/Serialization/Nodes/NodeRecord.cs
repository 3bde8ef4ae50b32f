using System.IO;
using Serialization.Addresses;
using Serialization.Contexts;
using Serialization.Records;
using Serialization.Writers;

namespace Serialization.Nodes
{
    internal class NodeRecord : RecordBase
    {
        private uint _nodeId;
        private AddressValueItem _leftChild;
        private AddressValueItem _rightChild;
        private AddressValueItem _extraChild;

        public uint GetNodeId()
        {
            return _nodeId;
        }

        public void SetNodeId(uint value)
        {
            _nodeId = value;
        }

        public AddressValueItem GetLeftChild()
        {
            return _leftChild;
        }

        public void SetLeftChild(AddressValueItem value)
        {
            _leftChild = value;
        }

        public AddressValueItem GetRightChild()
        {
            return _rightChild;
        }

        public void SetRightChild(AddressValueItem value)
        {
            _rightChild = value;
        }

        public AddressValueItem GetExtraChild()
        {
            return _extraChild;
        }

        public void SetExtraChild(AddressValueItem value)
        {
            _extraChild = value;
        }

        /// <summary>
        /// The node id comes first, then the left, right and extra child in that fixed order.
        /// Swapping the calls would change what each slot means to a reader.
        /// </summary>
        public override void Serialize(BinaryWriter writer, SerializationContext context)
        {
            base.Serialize(writer, context);
            // This record writer uses this record's settings and collects the three children.
            // Complete must follow the last WriteItem.
            RecordWriter recordWriter = new RecordWriter(writer, GetWriterSettings());
            writer.Write(GetNodeId());
            recordWriter.WriteItem(GetLeftChild(), context);
            recordWriter.WriteItem(GetRightChild(), context);
            recordWriter.WriteItem(GetExtraChild(), context);
            recordWriter.Complete();
        }
    }
}
