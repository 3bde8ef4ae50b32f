/*
 * Writes a window control bar as a flag, a reference to its caption Text, and an inline title
 * brush.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class WinCtrBar : StructBase
    {
        public uint _flag;
        public Text _caption;
        public TBrush _titleBrh;

        public WinCtrBar()
        {
            // Write uses _titleBrh inline, so the constructor gives it an instance. _caption has
            // no default.
            _titleBrh = new TBrush();
        }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            referenceWriter.AddReference(_caption, context);
            writer.Write(_titleBrh, context);
            referenceWriter.WriteReferences();
        }
    }
}
