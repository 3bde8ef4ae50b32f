namespace App.Serialization.Records {
    using System.IO;
    
    
    /// <summary>
    /// Writes two counters and then three nested records in a fixed order. A reader must consume
    /// them in the same order.
    /// </summary>
    internal class HeaderRecordSerializer : SerializerBase {
        
        public uint RecordCount;
        
        public uint RecordVersion;
        
        public object FirstRecord;
        
        public object SecondRecord;
        
        public object ThirdRecord;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(System.IO.BinaryWriter writer, WriteContext context) {
            // The base output comes first, so this record's fields follow it.
            base.WriteTo(writer, context);
            // The BlockWriter is created before the counters are written, so their bytes fall
            // inside the block it finishes.
            BlockWriter entryHandler = new BlockWriter(writer, RrFrTuMklN());
            // Count and version are written as plain 4-byte values before the nested records.
            WriteUInt32(writer, RecordCount);
            WriteUInt32(writer, RecordVersion);
            entryHandler.iLjrEhEkyX(((FieldKind)(FirstRecord)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(SecondRecord)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(ThirdRecord)), context);
            // Called only after all three records, so the block covers them all.
            FinishBlock(entryHandler);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object a, uint b) {
            ((System.IO.BinaryWriter)(a)).Write(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FinishBlock(object a) {
            ((BlockWriter)(a)).HvRrhML2FS();
        }
    }
}
