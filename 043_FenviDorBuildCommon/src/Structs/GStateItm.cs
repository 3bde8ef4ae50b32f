/*
 * Parses a graphic state item: a flag, a 16-bit width and height, and a table of static graphic
 * components found by an offset from the item start. GStateItmOffsTab creates one GStateItm for
 * each entry of an offset table. This is the table type that GLibItm reads for its states.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class GStateItm : StructBase
    {




        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // Nested reads capture the start here, before the eight bytes of flag, width and
                // height, so the component-table offset counts from the item's first byte.
                StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
            reader.ReadUInt16(node, "_wd", "宽度", "宽度", parentId);
            reader.ReadUInt16(node, "_ht", "高度", "高度", parentId);
            // The only relative child, so its seq is the literal 0.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpLibFrm(), "_gCmps", "静态图形元件表", "->TCmpLibFrm", "静态图形元件表", null, parentId, 0);
        }
        #endregion
    }

    public partial class GStateItmOffsTab : ObjectOffsetTab<GStateItm>
    {
        #region impl abstract method
        protected override string GetTypeName()
        {
            return "->GStateItm";
        }

        /// <summary>
        /// Each table entry gets its own new GStateItm.
        /// </summary>
        protected override GStateItm CreateObject()
        {
            return new GStateItm();
        }
        #endregion
    }
}
