/*
 * Writes a flag and then a reference to a Var, using a reference writer anchored at the struct's
 * StartWritePosition.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TVarStr : StructBase
    {
        public uint _flag;
        public Var _read;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);

            // The reference follows _flag in the layout, and WriteReferences runs only after every
            // field and reference has been added.
            referenceWriter.AddReference(_read, context);

            //写引用
            referenceWriter.WriteReferences();
        }
    }
}
