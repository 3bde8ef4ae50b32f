/*
 * Serializes a text element as a reference to its graph, the text flag inline, then references to
 * the Text content and the scroll info, completed together by WriteReferences.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class TCmpText : StructBase
    {
        public TCmpGraph _graph;
        public uint _txtFlg;
        public Text _txt;
        public ScrollInf _scroll;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            // No constructor fills these members; they are null until assigned.
            referenceWriter.AddReference(_graph, context);
            writer.Write(_txtFlg);
            referenceWriter.AddReference(_txt, context);
            referenceWriter.AddReference(_scroll, context);

            referenceWriter.WriteReferences();
        }
    }
}
