/*
 * Defines record types that write their fields into a binary stream, plus a component list typed
 * to ItemPairRecord2. Every record's Serialize first lets SerializableNode write its part. It then
 * builds a BinaryObjectWriter over the same BinaryWriter with the value from KHSen6wNm2, writes
 * its own fields in a fixed order, and ends by passing that object writer to Finish. Fields of
 * type uint go straight to the BinaryWriter as four bytes. Most object fields are cast to
 * ObjectReference and handed to jtYNz3dA6t, while Body, Footer, Content and Label go through
 * FieldWriter.IMcNpsRGgk. Static constructors run Bootstrap.Run2, and every declared instance
 * constructor runs the Tracer call first.
 */
namespace ItemPairRecords
{
    /// <summary>
    /// Holds a uint flag word and two references, written in that order after the base node's data.
    /// </summary>
    internal class ItemPairRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        /// <summary>
        /// Written as four little-endian bytes by BinaryWriter.Write(uint); for example, Flags = 5
        /// becomes 05 00 00 00.
        /// </summary>
        public uint Flags;
        /// <summary>
        /// Typed as object but cast to ObjectReference in Serialize, so it must hold that type when
        /// serializing, or the cast throws InvalidCastException.
        /// </summary>
        public object PrimaryItem;
        public object SecondaryItem;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            // The base data comes first, so the node's own part always precedes this class's
            // fields in the stream; moving this call would reorder the output.
            base.Serialize(writer, segmentWriter);
            // The object writer wraps the same BinaryWriter, so its output and the raw writes
            // share one stream. It is created after the base call and is finished only after the
            // last field.
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // Goes to the raw BinaryWriter, not through objectWriter, yet still lands between the
            // base data and the two references.
            WriteUInt(writer, Flags);
            // Primary is written before Secondary; swapping these two lines swaps their positions
            // in the output.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)PrimaryItem, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)SecondaryItem, segmentWriter);
            // Finish must be the last step; if it ran earlier, the reference writes above would
            // follow it in the stream.
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ItemPairRecord2()
        {
            // Runs the Tracer call each time an instance is constructed, before the caller can set
            // any field.
            InitializeInstance();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ItemPairRecord2()
        {
            // A static constructor runs once per type, before the first instance or static member
            // is used, so Bootstrap.Run2 always precedes any Serialize on this class.
            InitializeStatics();
        }
        /// <summary>
        /// Takes the writer as object and casts it back to BinaryWriter, so passing any other type
        /// throws InvalidCastException. Write(uint) emits four bytes, least significant first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt(object writer, uint value)
        {
            ((System.IO.BinaryWriter)writer).Write(value);
        }
        /// <summary>
        /// Casts its argument to BinaryObjectWriter and calls iUne99itdr; Serialize passes the
        /// object writer it built, as its final call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.RecordList
{
    internal partial class RecordList2 : App.Components.ComponentBase<ItemPairRecords.ItemPairRecord2>
    {
        /// <summary>
        /// A list component whose element type is ItemPairRecord2. It is constructed in two steps,
        /// and their order matters.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RecordList2()
        {
            InitializeInstance();
            // The new instance is passed to DqOUtPSgQHPdEWAsyCIu only after InitializeInstance has
            // run, and this is the constructor's last step.
            DqOUtPSgQHPdEWAsyCIu(this);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RecordList2()
        {
            // Runs Bootstrap.Run2 once, before this type is first used, as every record type here
            // does.
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.HeaderRecord
{
    /// <summary>
    /// Writes a header reference, then two values through FieldWriter, then closes the object
    /// writer.
    /// </summary>
    internal class HeaderRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        /// <summary>
        /// Header is cast to ObjectReference during Serialize. Body and Footer are never cast here
        /// and are passed on as plain objects.
        /// </summary>
        public object Header;
        public object Body;
        public object Footer;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            base.Serialize(writer, segmentWriter);
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // Header goes through objectWriter first; a value of any type other than
            // ObjectReference throws here, before Body or Footer are written.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Header, segmentWriter);
            // Body and Footer receive the raw BinaryWriter rather than objectWriter, and are
            // written in this order, after Header.
            WriteObject(writer, Body, segmentWriter);
            WriteObject(writer, Footer, segmentWriter);
            // Closing the object writer comes after both FieldWriter writes, so it follows every
            // field of this record.
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static HeaderRecord2()
        {
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        /// <summary>
        /// Passes the writer, the value and the segment writer unchanged, as objects, to
        /// FieldWriter.IMcNpsRGgk; no cast happens in this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteObject(object writer, object value, object segmentWriter)
        {
            x174fPH5wm4xDBGDHwK.FieldWriter.IMcNpsRGgk(writer, value, segmentWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.TitledRecord
{
    /// <summary>
    /// Writes one title reference followed by content that goes through FieldWriter.
    /// </summary>
    internal class TitledRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        /// <summary>
        /// Cast to ObjectReference in Serialize; Content is not cast and is passed as a plain
        /// object.
        /// </summary>
        public object Title;
        public object Content;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            base.Serialize(writer, segmentWriter);
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // Title is written before Content, so in the stream the reference precedes whatever
            // IMcNpsRGgk writes for Content.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Title, segmentWriter);
            WriteObject(writer, Content, segmentWriter);
            // Finish runs after the Content write, which uses the raw writer.
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static TitledRecord2()
        {
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        /// <summary>
        /// Passes its arguments unchanged to FieldWriter.IMcNpsRGgk; it is used only for Content in
        /// this class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteObject(object writer, object value, object segmentWriter)
        {
            x174fPH5wm4xDBGDHwK.FieldWriter.IMcNpsRGgk(writer, value, segmentWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.NamedRecord
{
    /// <summary>
    /// Writes a name reference, a uint count, and then two more references.
    /// </summary>
    internal class NamedRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        public object Name;
        /// <summary>
        /// The only uint field here. It is written as four bytes between Name and Tag, so Count =
        /// 300 yields 2C 01 00 00 at that position.
        /// </summary>
        public uint Count;
        public object Tag;
        public object Payload;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            base.Serialize(writer, segmentWriter);
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // The output order is base data, Name through objectWriter, Count on the raw writer,
            // then Tag and Payload through objectWriter.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Name, segmentWriter);
            WriteUInt(writer, Count);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Tag, segmentWriter);
            // If Payload holds a non-ObjectReference value, the cast throws after Name, Count and
            // Tag have already been written, and Finish is skipped.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Payload, segmentWriter);
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NamedRecord2()
        {
            // Runs the Tracer call on every construction, as ItemPairRecord2 does.
            InitializeInstance();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static NamedRecord2()
        {
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt(object writer, uint value)
        {
            ((System.IO.BinaryWriter)writer).Write(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.ExtendedRecord
{
    /// <summary>
    /// The widest record: three uint fields, one FieldWriter value and ten references, written in
    /// declaration order.
    /// </summary>
    internal class ExtendedRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        /// <summary>
        /// Version, Width and Height are the only uint fields and take 12 bytes on the raw writer
        /// in total, four each.
        /// </summary>
        public uint Version;
        public object Label;
        public uint Width;
        public uint Height;
        public object Items;
        public object Children;
        public object Attributes;
        public object Parent;
        public object Comments;
        public object Notes;
        public object References;
        public object Links;
        public object Details;
        public object Extensions;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            base.Serialize(writer, segmentWriter);
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // Version is the first field after the base data, ahead of everything else in this
            // record.
            WriteUInt(writer, Version);
            // Label is the only field in this class sent through FieldWriter, and it sits between
            // Version and Width.
            WriteObject(writer, Label, segmentWriter);
            WriteUInt(writer, Width);
            WriteUInt(writer, Height);
            // The ten fields from Items to Extensions are each cast to ObjectReference and written
            // in declaration order. A wrong type in any of them throws at that field, leaving the
            // earlier fields written and Finish not called.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Items, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Children, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Attributes, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Parent, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Comments, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Notes, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)References, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Links, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Details, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Extensions, segmentWriter);
            // Runs only after all ten references succeed, closing the object writer last.
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ExtendedRecord2()
        {
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt(object writer, uint value)
        {
            ((System.IO.BinaryWriter)writer).Write(value);
        }
        /// <summary>
        /// Passes its arguments unchanged to FieldWriter.IMcNpsRGgk; it is used here only for
        /// Label.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteObject(object writer, object value, object segmentWriter)
        {
            x174fPH5wm4xDBGDHwK.FieldWriter.IMcNpsRGgk(writer, value, segmentWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.ReferenceRecord
{
    /// <summary>
    /// The smallest record: base data, one reference, then Finish.
    /// </summary>
    internal class ReferenceRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        /// <summary>
        /// Must hold an ObjectReference when Serialize runs, since it is cast to that type before
        /// being written.
        /// </summary>
        public object Target;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            base.Serialize(writer, segmentWriter);
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // This is the only field write, so the record's own output is just this reference
            // between the base data and Finish.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Target, segmentWriter);
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReferenceRecord2()
        {
            // Runs the Tracer call on each construction before the instance is returned.
            InitializeInstance();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ReferenceRecord2()
        {
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
namespace App.Serialization.RevisionRecord
{
    /// <summary>
    /// Writes an owner reference, a uint revision, and then two more references.
    /// </summary>
    internal class RevisionRecord2 : uUTC1bgdqFbhQEgrBYG.SerializableNode
    {
        public object Owner;
        /// <summary>
        /// Written as four little-endian bytes between Owner and Details; for example, Revision = 1
        /// gives 01 00 00 00.
        /// </summary>
        public uint Revision;
        public object Details;
        public object Extras;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Serialize(System.IO.BinaryWriter writer, SegmentSerialization.StreamSegmentWriter segmentWriter)
        {
            base.Serialize(writer, segmentWriter);
            z72265gD5qt8rZk9o9Q.BinaryObjectWriter objectWriter = new z72265gD5qt8rZk9o9Q.BinaryObjectWriter(writer, KHSen6wNm2());
            // Owner is cast and written before Revision; a wrong type here throws before any of
            // this record's own fields reach the stream.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Owner, segmentWriter);
            WriteUInt(writer, Revision);
            // Details precedes Extras. Both are cast to ObjectReference and go through
            // objectWriter, unlike Revision, which uses the raw writer.
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Details, segmentWriter);
            objectWriter.jtYNz3dA6t((EU1oIGHAWCByrFA3Hnm.ObjectReference)Extras, segmentWriter);
            // Finish runs only after all four fields are written and is the last step of
            // Serialize.
            Finish(objectWriter);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RevisionRecord2()
        {
            // Bootstrap.Run2 runs once, before RevisionRecord2 is first used, which also means
            // before any Serialize call on it.
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeInstance()
        {
            VGC3vTGt697xhZC52Zr.Tracer.Qt7JLbhz0p39d();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt(object writer, uint value)
        {
            ((System.IO.BinaryWriter)writer).Write(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Finish(object objectWriter)
        {
            ((z72265gD5qt8rZk9o9Q.BinaryObjectWriter)objectWriter).iUne99itdr();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics()
        {
            StartupServices.Bootstrap.Run2();
        }
    }
}
