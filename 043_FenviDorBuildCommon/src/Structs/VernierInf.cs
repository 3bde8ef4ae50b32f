/*
 * Decodes cursor settings: a flag, then relative pointers to Var structures for the show/hide
 * control and the data area, a pen for the cursor colour, and a relative pointer to the
 * information window settings.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 游标设置
    /// </summary>
    public partial class VernierInf : StructBase
    {
        /// <summary>
        /// 控制
        /// </summary>
        /// <summary>
        /// 数据区
        /// </summary>
        /// <summary>
        /// 游标颜色
        /// </summary>
        /// <summary>
        /// 信息窗口显示
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // The counter i gives each sub-read its ordinal, 0 to 3 in field order.
            int i = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "游标设置";
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadUInt32(node, "_flag", "_flag", "", null, parentId, false, false);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_dspCtrl", "显示/隐藏", "->Var", "显示/隐藏", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_output", "数据区", "->Var", "数据区", null, parentId, i++);
            // The pen is read with ReadBaseData, which is not passed StartReadPosition, unlike the
            // three relative pointers around it.
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "游标颜色", "->TPen", null, null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new VernierWindow(), "_wnd", "信息窗口显示", "->Var", "信息窗口显示", null, parentId, i++);

        }
    }
}
