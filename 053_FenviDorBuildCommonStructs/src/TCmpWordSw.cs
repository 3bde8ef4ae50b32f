/*
 * Serializes a word switch as a reference to its button, the switch flag inline, then references
 * to the read and write variables, all completed together by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpWordSw : StructBase
    {
        public TCmpButton _button;
        public uint _swFlg;

        public Var _read;
        public Var _write;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            // No constructor fills these members, so they are null until assigned.
            referenceWriter.AddReference(_button, context);
            writer.Write(_swFlg);

            referenceWriter.AddReference(_read, context);

            referenceWriter.AddReference(_write, context);


            referenceWriter.WriteReferences();
        }
    }
}
