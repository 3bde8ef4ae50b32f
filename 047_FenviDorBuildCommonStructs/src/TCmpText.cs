/*
 * Turns a text component record into a node tree: after the base part, it reads a relative link to
 * the shared graphic data, a 32-bit text flag word, and relative links to the label text and the
 * scrolling-marquee settings, in that order.
 */
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpText : StructBase
    {
        public TCmpGraph
            _graph;

        public uint _txtFlg;

        public Text
            _txt;
        public ScrollInf
            _scroll;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpGraph(), "_graph",
                "_graph", "->TCmpGraph", null);
            reader.ReadUInt32(node, "_txtFlg", "_txtFlg");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Text(), "_txt", "标签", "->Text",
                null);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScrollInf(), "_scroll", "走马灯",
                "->ScrollInf", null);
        }
    }
}
