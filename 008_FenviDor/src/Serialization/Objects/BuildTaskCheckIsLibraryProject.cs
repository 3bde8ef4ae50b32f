/*
 * Writes two record types to a binary stream in a fixed field order. Each Serialize lets the base
 * record write first, writes its uint fields straight to the BinaryWriter, hands its object fields
 * to an ObjectWriter over the same writer, then completes that ObjectWriter through FinishWriter.
 * The static helpers take object parameters and cast them back to the type they need.
 */
#region Using Directives

using System;
using System.IO;

#endregion

namespace Serialization.Objects {
    internal class ObjectGraphRecord : RecordBase {  

        public uint Count;

        public uint Index;

        public uint Size;

        public uint Checksum;

        public uint Reserved;

        public object Header;

        public object Body;

        public object Footer;

        public object Trailer;

        public object Metadata;

        private PartLayoutModels.BitfieldRegister link;

        public PartLayoutModels.BitfieldRegister Link {
            get {  return link; }
            set {  link = value; }
        }

        /// <summary>
        /// Field order here sets the byte layout: five uints of 4 bytes each (20 bytes), then
        /// Header through Metadata and Link. A non-null object field that is not a ChildNode makes
        /// its cast throw InvalidCastException.
        /// </summary>
        public override void Serialize (BinaryWriter a, SerializationContext b) {  base.Serialize(a, b);
          ObjectWriter c = new ObjectWriter(a, GetWriterContext());
          WriteUInt32(a, Count);
          WriteUInt32(a, Index);
          WriteUInt32(a, Size);
          WriteUInt32(a, Checksum);
          WriteUInt32(a, Reserved);
          c.WriteObject((ChildNode)Header, b);
          c.WriteObject((ChildNode)Body, b);
          c.WriteObject((ChildNode)Footer, b);
          c.WriteObject((ChildNode)Trailer, b);
          c.WriteObject((ChildNode)Metadata, b);
          c.WriteObject(Link, b);
          FinishWriter(c);
        } 

        internal static void WriteUInt32 (object a, uint b) {  ((BinaryWriter)a).Write(b); }

        internal static void FinishWriter (object a) {  ((ObjectWriter)a).Complete(); }

    }

    }

namespace Serialization.Listings {
    internal class SummaryRecord : RecordBase {

        public uint Identifier;

        public uint Version;

        public object Title;

        public object Description;

        public object Tag;

        /// <summary>
        /// Same pattern with a shorter layout: two uints (8 bytes), then Title, Description and
        /// Tag, each null or a ChildNode.
        /// </summary>
        public override void Serialize(BinaryWriter a, SerializationContext b) {
            base.Serialize(a, b);
            ObjectWriter c = new ObjectWriter(a, GetWriterContext());
            WriteUInt32(a, Identifier);
            WriteUInt32(a, Version);
            c.WriteObject((ChildNode)Title, b);
            c.WriteObject((ChildNode)Description, b);
            c.WriteObject((ChildNode)Tag, b);
            FinishWriter(c);
        }

        internal static void WriteUInt32(object a, uint b) {
            ((BinaryWriter)a).Write(b);
        }

        internal static void FinishWriter(object a) {
            ((ObjectWriter)a).Complete();
        }
    }
}
