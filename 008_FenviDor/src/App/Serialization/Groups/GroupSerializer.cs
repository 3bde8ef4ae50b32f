namespace App.Serialization.Groups {
    using System;
    using System.IO;
    
    
    /// <summary>
    /// Writes a version, three values through ValueWriter, then four nested records, in that fixed
    /// order.
    /// </summary>
    internal class GroupSerializer : SerializerBase {
        
        public uint Version;
        
        public object FirstItem;
        
        public object SecondItem;
        
        public object ThirdItem;
        
        public object FourthItem;
        
        public object FifthItem;
        
        public object SixthItem;
        
        public object SeventhItem;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void WriteTo(System.IO.BinaryWriter writer, WriteContext context) {
            // The base output precedes the group's own fields.
            base.WriteTo(writer, context);
            // Created before Version, so the plain values written afterwards lie inside the block
            // it finishes.
            BlockWriter entryHandler = new BlockWriter(writer, RrFrTuMklN());
            WriteUInt32(writer, Version);
            // The first three items go through ValueWriter, not the BlockWriter. Moving one to the
            // other path would change how it is encoded.
            WriteValue(writer, FirstItem, context);
            WriteValue(writer, SecondItem, context);
            WriteValue(writer, ThirdItem, context);
            // The remaining four items are written as nested records, after all the plain values.
            entryHandler.iLjrEhEkyX(((FieldKind)(FourthItem)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(FifthItem)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(SixthItem)), context);
            entryHandler.iLjrEhEkyX(((FieldKind)(SeventhItem)), context);
            // Called last, so the block spans the version, the values and the records.
            FinishBlock(entryHandler);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteUInt32(object a, uint b) {
            ((System.IO.BinaryWriter)(a)).Write(b);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteValue(object a, object b, object c) {
            ValueWriter.MRorwDZbRX(a, b, c);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FinishBlock(object a) {
            ((BlockWriter)(a)).HvRrhML2FS();
        }
    }
}
