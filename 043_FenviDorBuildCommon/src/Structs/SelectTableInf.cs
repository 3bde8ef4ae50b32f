/*
 * Decodes the list selection-focus record. It reads a _flag word, then three brush sub-records in
 * a fixed order: the selected row background, the selected cell background and the selected cell
 * text colour.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 3.3.31 列表:选中焦点控制
    /// </summary>
    public partial class SelectTableInf : StructBase
    {
        #region 结构体


        #endregion


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            // Only a top-level read (empty parentId) runs the base step. This record makes no
            // relative reads, so unlike its siblings it never captures StartReadPosition.
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            reader.ReadUInt32(
                node,
                "_flag",
                "0_rowBrh;" +
                "1 _cellBrh;" +
                "2 _fontBrh",
                "0",
                parentId: parentId);
            // currentId++ gives the three brushes ids 0, 1 and 2 under parentId, in the same order
            // as the bits listed in the flag text.
            reader.ReadBaseData(node,
                                context,
                                () => new TBrush(),
                                "_rowBrh", "行选中背景色", "->TBrush", "行选中背景色", null,
                                parentId, currentId++);
            reader.ReadBaseData(node,
                                context,
                                () => new TBrush(),
                                "_cellBrh", "单元格选中背景色", "->TBrush", "单元格选中背景色", null,
                                parentId, currentId++);
            reader.ReadBaseData(node,
                                context,
                                () => new TBrush(),
                                "_fontBrh", "选中单元格字符颜色", "->TBrush", "选中单元格字符颜色", null,
                                parentId, currentId++);
        }
    }
}
