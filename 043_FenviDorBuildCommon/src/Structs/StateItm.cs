/*
 * Decodes a multi-state display element into a StructNode. It reads a 32-bit flag, relative
 * pointers to a Text label, a CondLogic display condition and a Var state value, a 32-bit flash
 * period between them, and an embedded TShadow read through ReadBaseData. For the root record,
 * ExplanFlag describes flag bits 0 to 2.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 多状态显示元件
    /// </summary>
    public partial class StateItm : StructBase
    {

        #region Overrides of StructBase

        /// <summary>
        /// 从二进制流中生成结构节点信息
        /// </summary>
        /// <param name="reader">二进制流</param>
        /// <param name="node">结构节点信息</param>
        /// <param name="context">上下文信息</param>
        /// <param name="parentId">父id</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Ordinal shared by the pointer and embedded reads: _txt 0, _logic 1, _stateVal 2,
            // _shd 3.
            var offsetIndex = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else //非根节点才用到StartReadPosition来计算偏移
            {
                // Nested elements use their own start position as the base for relative pointers.
                StartReadPosition = reader.BaseStream.Position;
            }

            FieldItem<uint> flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(闪烁文字)\r\n" +
                                                                             "//bit1(闪烁图形)\r\n" +
                                                                             "//bit2(使用阴影)\r\n", parentId: parentId);
            //解释
            if (string.IsNullOrEmpty(parentId))
            {
                // Only the root record gets the textual explanation.
                ExplanFlag(flag);
            }
            
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Text(), "_txt", "标签", "->Text", "标签", null,
                                    parentId, offsetIndex++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondLogic(), "_logic", "显示条件",
                                    "->CondLogic", "显示条件", null, parentId, offsetIndex++);
            // Read between the pointer fields because it sits there in the layout; a period of 10
            // means one second.
            reader.ReadUInt32(node, "_flshTm", "闪烁周期", "闪烁周期(单位百毫秒)", parentId: parentId);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_stateVal", "字切换元件的对应值",
                                    "->Var", "字切换元件的对应值", null, parentId, offsetIndex++);

            // The shadow is read with ReadBaseData instead of ReadRelativeData and is given no
            // StartReadPosition, yet it still takes the next ordinal.
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "阴影", "->TShadow", parentId:parentId,currentId: offsetIndex++);
        }

        /// <summary>
        /// Lists the hex value and bits 0 to 2 as ON/OFF. Example: 0x5 gives bit0 ON, bit1 OFF and
        /// bit2 ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            var msg = new System.Text.StringBuilder();
            msg.Append("flag");
            msg.AppendLine(flag.GetHexStr());
            msg.AppendLine((flag & 0x1) == 1 ? "bit0(闪烁文字):ON" : "bit0(闪烁文字):OFF");
            msg.AppendLine(((flag >> 1) & 0x1) == 1 ? "bit1(闪烁图形):ON" : "bit1(闪烁图形):OFF");
            msg.Append(((flag >> 2) & 0x1) == 1 ? "bit2(使用阴影):ON" : "bit2(使用阴影):OFF");
            fieldItem.Explanation = msg.ToString();
        }

        #endregion
    }
}
