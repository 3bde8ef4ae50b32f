/*
 * Parses an edit-box record in place: a flag, the total rows, the displayed rows and the
 * characters per row, then the font, alignment and inner edit-box size as embedded structures. No
 * offset-relative child is read here, so no start position is captured for nested reads.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    public partial class EditInf : StructBase
    {








        #region impl IStructBase
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int seq = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }

            reader.ReadUInt32(node, "_flag", "_flag", "//bit0()\r\n", null, parentId);
            // For a numeric element, both the total rows and the displayed rows are 1.
            reader.ReadInt32(node, "_nRows", "总行数", "总行数(数值元件为1)", parentId);
            reader.ReadInt32(node, "_dspRows", "显示行数", "显示行数(数值元件为1)", parentId);
            reader.ReadInt32(node, "_rowChs", "每行字符数", "每行字符数", parentId);
            // Unlike the relative reads elsewhere, ReadBaseData takes no start position. These
            // three follow the counts in layout order and get seq 0, 1 and 2.
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "显示字体", "->TFont", "显示字体", null, parentId, seq++);
            reader.ReadBaseData(node, context, () => new TxtPrm(), "_prm", "对齐属性", "->TxtPrm", "对齐属性", null, parentId, seq++);
            reader.ReadBaseData(node, context, () => new Size(), "_sz", "内部编辑框的尺寸", "->Size", "内部编辑框的尺寸", null, parentId, seq++);
        }
        #endregion
    }
}
