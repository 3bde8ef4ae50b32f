namespace App.Serialization.Entries {
    using System;
    using System.IO;
    
    
    /// <summary>
    /// The field order is First, Version, Flags, then five nested records. Reordering these calls
    /// changes the file layout.
    /// </summary>
    internal class ExtendedRecordSerializer : SerializerBase {
        
        public object First;
        
        public uint Version;
        
        public int Flags;
        
        public object Second;
        
        public object Third;
        
        public object Fourth;
        
        public object Fifth;
        
        public object Sixth;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(System.IO.BinaryWriter writer, WriteContext context) {
            // Base fields are written first, ahead of this record's own.
            base.WriteTo(writer, context);
            BlockWriter entryHandler = new BlockWriter(writer, RrFrTuMklN());
            // The first nested record comes before Version and Flags, unlike the other records,
            // which start with their numeric fields.
            entryHandler.iLjrEhEkyX(((FieldKind)(First)), context);
            WriteUInt32(writer, Version);
            // Flags is a signed 4-byte value, written directly after the unsigned Version.
            WriteInt32(writer, Flags);
            entryHandler.iLjrEhEkyX(((FieldKind)(Second)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(Third)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(Fourth)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(Fifth)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(Sixth)), context);
            // Called only after the sixth record is written, so the block covers everything
            // written since its creation.
            FinishBlock(entryHandler);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object a, uint b) {
            ((System.IO.BinaryWriter)(a)).Write(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteInt32(object a, int b) {
            ((System.IO.BinaryWriter)(a)).Write(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FinishBlock(object a) {
            ((BlockWriter)(a)).HvRrhML2FS();
        }
    }
}
