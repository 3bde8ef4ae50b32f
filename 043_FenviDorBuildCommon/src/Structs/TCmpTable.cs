/*
 * Reads a TABLE component record from the binary stream field by field and adds each field to the
 * given StructNode, in a fixed order. A flag word comes first. Next come the rectangle, background
 * brush and two pens, read by ReadBaseData, and then the row and column counts that size the two
 * grid arrays. Last come the selection, operation, notification and condition blocks, read through
 * ReadRelativeData with StartReadPosition as their base. At top level the flag word also gets a
 * readable per-bit explanation from ExplanFlag.
 */
using FenviDor.Spy.Common.Util;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 2.3.2.6构件-TABLE构件
    /// </summary>
    public partial class TCmpTable : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Index of the next child field: each nested read takes it with currentId++, so the
            // order of the reads fixes the index each child gets.
            var currentId = 0;
            // An empty parentId means this record is read on its own and goes through the base
            // path, while a nested record records the current stream position as the base for its
            // relative reads.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            #region _flag

            var flag =
            reader.ReadUInt32(node, "_flag", "_flag",
                              "//bit0(等高)\r\n" +
                              "//bit1(等宽)\r\n" +
                              "//bit2(隐藏水平分割线)\r\n" +
                              "//bit3(隐藏垂直分割线)\r\n" +
                              "//bit4(可选中)\r\n" +
                              "//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)\r\n", null, parentId);

            // The bit explanation is only attached when the record is read at top level.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flag);
            }
            #endregion

            #region 图形结构

            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "_rt", "->Rect", null, null, parentId, currentId++);//命中区域和显示区域

            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "背景填充", "->TBrush", null, null, parentId, currentId++);

            reader.ReadBaseData(node, context, () => new TPen(), "_frm", "外框", "->TPen", null, null, parentId, currentId++);

            reader.ReadBaseData(node, context, () => new TPen(), "_split", "分割线", "->TPen", null, null, parentId, currentId++);

            #endregion


            // The counts are kept because they size the _gridHt and _gridWd arrays below, and
            // Convert.ToInt32 throws OverflowException on a value above int.MaxValue.
            var rows = reader.ReadUInt32(node, "_rows", "行数", null, null, parentId, true, false);
            var cols = reader.ReadUInt32(node, "_cols", "列数", null, null, parentId, true, false);

            // Reads _rows UInt32 values, so _rows = 3 gives three row heights, and the child id
            // comes from GenerateNewParentId with parentId and the current index.
            reader.ReadRelativeData(StartReadPosition, node, context, t =>
                reader.ReadUInt32Array(t, Convert.ToInt32(rows.Value), "_gridHt", "格子高度", null, CommonUtil.GenerateNewParentId(parentId, currentId++)), "_gridHt", "格子高度", "->UInt32[]", "格子高度(共_rows个值) ,等高时设为空指针NULL", null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, t =>
                reader.ReadUInt32Array(t, Convert.ToInt32(cols.Value), "_gridWd", "格子宽度", null, CommonUtil.GenerateNewParentId(parentId, currentId++)), "_gridWd", "格子宽度", "->UInt32[]", "格子宽度(共_cols个值) ,等宽时设为空指针NULL", null, parentId);

            #region 选中输出

            reader.ReadRelativeData(StartReadPosition, node, context, () => new SelGridCtr(), "_sel", "选中输出", "->SelGridCtr", "选中输出", null, parentId, currentId++);

            #endregion

            #region 操作属性

            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性(操作确认、特效操作等)", null, parentId, currentId++);

            #endregion


            #region 操作前通知

            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知", "->OperGrps[]", "操作前通知", null, parentId, currentId++);
            #endregion

            #region 操作后通知

            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知", "->OperGrps[]", "操作后通知", null, parentId, currentId++);
            #endregion

            #region 使能控制

            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制", null, parentId, currentId++);

            #endregion

            #region 显现控制

            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null, parentId, currentId++);

            #endregion
        }

        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x01) == 0x01 ? "bit0(等高):ON" : "bit0(等高):OFF");
            sb.AppendLine(((flag >> 1) & 0x01) == 0x01 ? "bit1(等宽):ON" : "bit1(等宽):OFF");
            sb.AppendLine(((flag >> 2) & 0x01) == 0x01 ? "bit2(隐藏水平分割线):ON" : "bit2(隐藏水平分割线):OFF");
            sb.AppendLine(((flag >> 3) & 0x01) == 0x01 ? "bit3(隐藏垂直分割线):ON" : "bit3(隐藏垂直分割线):OFF");
            sb.AppendLine(((flag >> 4) & 0x01) == 0x01 ? "bit4(可选中):ON" : "bit4(可选中):OFF");
            // Bits 8 to 10 form a three-bit mode: for flag 0x113, (0x113 >> 8) & 7 = 1 selects the
            // invalid-mark text, while bits 0, 1 and 4 read ON.
            var useIwhenNo = (flag >> 8) & 0x07;
            switch (useIwhenNo)
            {
                case 0:
                    sb.AppendLine("bit8~10(使能条件不符时)-0-无");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(使能条件不符时)-1-显示无效标记");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(使能条件不符时)-2-隐藏");
                    break;
                // Values 3 to 7 fit in the three bits but have no meaning here, so they are
                // reported as 类型异常 with the raw number.
                default:
                    sb.AppendLine("bit8~10(使能条件不符时)类型异常:" + useIwhenNo);
                    break;
            }
            // The text is written to the field's Explanation, and the flag value itself is left
            // unchanged.
            fieldItem.Explanation = sb.ToString();
        }
    }
}
