/*
 * Parses a count followed by that many 4-byte offsets, each relative to where this structure
 * starts, and parses a new object from CreateObject at every nonzero offset. ReferenceReaded is
 * called once per entry, in table order.
 */
namespace FenviDor.Build.Common
{
    using System.Collections.Generic;
    using System.IO;

    internal abstract class ReferenceList<T> : StructBase where T : StructBase
    {
        protected ReferenceList()
        {
            References = new List<T>();
        }

        public IList<T> References { get; private set; }

        protected abstract string GetFieldName(int index);

        protected abstract string GetTypeName();

        protected abstract T CreateObject();

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            System.UInt32 count = reader.ReadUInt32(node, "_n", "_n").Value;
            for (int i = 0; i < count; i++)
            {
                string fieldName = GetFieldName(i);
                string fieldTypeName = string.Format("{0}[{1}]", GetTypeName(), i);
                T reference = CreateObject();
                // ReferenceReaded runs even for a zero offset, and then receives a null childNode
                // and an unparsed object.
                StructNode childNode = reader.ReadRelativeData(StartReadPosition, node, context, () => reference, fieldName, fieldName, fieldTypeName, icon: Icons.ArrayPtrIcon);
                ReferenceReaded(childNode, reference);
            }
        }

        protected virtual void ReferenceReaded(StructNode childNode, T obj)
        {
        }
    }
}
