/*
 * Reads one chart-channel parameter record from a binary stream into a StructNode. The record
 * holds a 32-bit flag, the channel number, the marker colour, a pen, and then eight relative
 * references to Var and TStr objects, each measured from the record's start position. On a
 * top-level read (no parentId), the flag field also gets a readable explanation built by
 * ExplanFlag and ExplanDotType. On a nested read, only the start position is recorded and no
 * explanation is attached.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
namespace FenviDor.Build.Common.Structs
{
    // 标记点, 颜色等参数
    public partial class ChartChnPrm : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // 下面引用的相对起点
            var i = 0;
            // A null or empty parentId means a top-level read, which the base class handles.
            // Otherwise the current stream position becomes the origin that every ReadRelativeData
            // call below measures from.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            // The reads follow the record layout in order, so moving or removing one shifts every
            // later field. The description here lists only some bits, while ExplanFlag decodes
            // bits 0 to 6 one by one.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", @"//bit0(画点)
				//bit1(画线)
				//bit2(向X轴投影)
				//bit3(向Y轴投影)
                //bit5(使用动态颜色)
				//bit8~11(标记点类型)
				//bit16~23(标记点大小)
", null, parentId, false);
            // The decoded explanation is built only on top-level reads; nested reads keep just the
            // raw value.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            reader.ReadUInt32(node, "_iChs", "通道号", "通道号", null, parentId, false);
            reader.ReadUInt32(node, "_nodeColor", "标记点颜色", null, null, parentId, false);
            // The counter i gives each referenced object a sequential currentId. The pen gets 0
            // and the eight relative references get 1 to 8 in the order below, so inserting a read
            // renumbers everything after it.
            reader.ReadBaseData(node, context, () => new TPen(), "_pen", "线条", "->TPen", fieldDetail: null, parentId:parentId,
                                currentId: i++);
            // The two _lmts arrays are read as four separate Var references, with min before max
            // for each array.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts1[]-min",
                "[1.0]-最小值", "->Var", "[0]-最小值",
                null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts1[]-max",
                "[1.1]-最大值", "->Var", "[1]-最大值",
                null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts2[]-min",
             "[2.0]-最小值", "->Var", "[0]-最小值",
             null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lmts2[]-max",
             "[2.1]-最大值", "->Var", "[1]-最大值",
             null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_penColor",
            "动态颜色", "->Var", "动态颜色",
            null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_min", "通道统计最小值",
            "->Var", "通道统计最小值",
            null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_max", "通道统计最大值",
            "->Var", "通道统计最大值",
            null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_chnName",
            "曲线名称", "->TStr",
            fieldDetail: null, parentId: parentId, currentId: i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(), "_unitName",
            "单位名称", "->TStr", 
            fieldDetail: null, parentId:parentId, currentId: i++);
        }

        /// <summary>
        /// Builds a multi-line explanation of the flag: the hex value, one ON/OFF line for each of
        /// bits 0 to 6, the marker type from bits 8 to 11, and the marker size from bits 16 to 23.
        /// For example, 0x00050321 gives bit0 and bit5 ON, marker type 3 and size 5.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 0x1) == 0x1 ? "bit0(画点):ON" : "bit0(画点):OFF");
            // Shift binds tighter than &, so flag >> 1 & 0x1 tests bit 1 alone; the lines below
            // follow the same pattern.
            sb.AppendLine((flag >> 1 & 0x1) == 0x1 ? "bit1(画线):ON" : "bit1(画线):OFF");
            sb.AppendLine((flag >> 2 & 0x1) == 0x1 ? "bit2(向X轴投影):ON" : "bit2(向X轴投影):OFF");
            sb.AppendLine((flag >> 3 & 0x1) == 0x1 ? "bit3(向Y轴投影):ON" : "bit3(向Y轴投影):OFF");
            sb.AppendLine((flag >> 4 & 0x1) == 0x1 ? "bit4(向圆心投影):ON" : "bit4(向圆心投影):OFF");
            sb.AppendLine((flag >> 5 & 0x1) == 0x1 ? "bit5(使用动态颜色):ON" : "bit5(使用动态颜色):OFF");
            sb.AppendLine((flag >> 6 & 0x1) == 0x1 ? "bit6((_min和_max字段存在)):ON" : "bit6((_min和_max字段不存在)):OFF");
            ExplanDotType(flag, sb);
            // The size is the whole byte at bits 16 to 23, so it ranges from 0 to 255.
            sb.AppendLine("bit16~23(标记点大小)" + ((flag >> 16) & 0xFF).ToString(CultureInfo.InvariantCulture));
            fieldItem.Explanation = sb.ToString();
        }
        private static void ExplanDotType(uint flag, StringBuilder sb)
        {
            // A marker type of 13 to 15 is labelled unknown here. Because the explanation runs
            // inside GenerateStructNode, throwing would abort the whole read.
            var dotType = flag >> 8 & 0xf;
            // Masking with 0xf keeps dotType in 0 to 15, and only codes 0 to 12 have names.
            switch (dotType)
            {
                case 0: sb.AppendLine("bit8~11(标记点类型)-0:实心圆"); break;
                case 1: sb.AppendLine("bit8~11(标记点类型)-1:实心三角"); break;
                case 2: sb.AppendLine("bit8~11(标记点类型)-2:实心方"); break;
                case 3: sb.AppendLine("bit8~11(标记点类型)-3:圆"); break;
                case 4: sb.AppendLine("bit8~11(标记点类型)-4:三角"); break;
                case 5: sb.AppendLine("bit8~11(标记点类型)-5:方"); break;
                case 6: sb.AppendLine("bit8~11(标记点类型)-6:叉"); break;
                case 7: sb.AppendLine("bit8~11(标记点类型)-7:上箭头"); break;
                case 8: sb.AppendLine("bit8~11(标记点类型)-8:下箭头"); break;
                case 9: sb.AppendLine("bit8~11(标记点类型)-9:一横"); break;
                case 10: sb.AppendLine("bit8~11(标记点类型)-10:二横"); break;
                case 11: sb.AppendLine("bit8~11(标记点类型)-11:三横"); break;
                case 12: sb.AppendLine("bit8~11(标记点类型)-12:一竖"); break;
                default: sb.AppendLine("bit8~11(标记点类型)-" + dotType.ToString(CultureInfo.InvariantCulture) + ":未知类型"); break;
            }
        }
    }
}
