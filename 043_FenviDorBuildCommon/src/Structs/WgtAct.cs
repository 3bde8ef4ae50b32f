/*
 * Decodes a widget action: a flag whose low 16 bits are the action ID, relative pointers to the
 * combined operation group and the register trigger condition, and a delay in units of 100
 * milliseconds. WgtActOffsTab is an offset table whose entries are created as WgtAct objects and
 * labelled "->WgtAct".
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 动作
    /// </summary>
    public partial class WgtAct : StructBase
    {



        /// <summary>
        /// 延迟执行的时间
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int i = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // For a nested read, the current position is the base for both relative pointers
                // below.
                StartReadPosition = reader.BaseStream.Position;
            }

            var objv = reader.ReadUInt32(node, "_flag", "_flag", @"//bit0~15(动作ID)
//(0x1-按下,0x2-弹起,0x3-双击)
//(0x101-初始,0x102-结束)
//(0x201-向上滑动,0x202-向下滑动,0x203-向左滑动,0x204-向右滑动,0x205-顺时针滑动,0x206-逆时针滑动)
//(0x301-寄存器触发)
", null, parentId, false, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(objv);
            }
            // The operation group is read before the trigger, and the counter gives them ordinals
            // 0 and 1.
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new OperGrps(), "_ops", "组合操作",
                "->OperGrps", "组合操作(位设置、字设置、弹窗口、执行宏等)", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context,
                () => new CondTrig(), "_trig", "寄存器触发",
                "->CondTrig", "寄存器触发", null, parentId, i++);

            // The delay is a raw count, so a value of 15 means 1.5 seconds; the remaining
            // parameters take ReadUInt32's defaults through named arguments.
            reader.ReadUInt32(node, "_delay", "延迟执行的时间", "延迟执行的时间(单位百毫秒)", parentId: parentId);
        }

        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Only the low 16 bits are matched, so 0x00010203 still reads as 0x203 (swipe left).
            // IDs are grouped by their high byte: 0x0xx for press, release and double-click, 0x1xx
            // for start and end, 0x2xx for swipes, and 0x3xx for the register trigger.
            var val = flag & 0xFFFF;
            switch (val)
            {
                case 0x1:
                    sb.Append("bit0~15(动作ID):0x1-按下");
                    break;
                case 0x2:
                    sb.Append("bit0~15(动作ID):0x2-弹起");
                    break;
                case 0x3:
                    sb.Append("bit0~15(动作ID):0x3-双击");
                    break;
                case 0x101:
                    sb.Append("bit0~15(动作ID):0x101-初始");
                    break;
                case 0x102:
                    sb.Append("bit0~15(动作ID):0x102-结束");
                    break;
                case 0x201:
                    sb.Append("bit0~15(动作ID):0x201-向上滑动");
                    break;
                case 0x202:
                    sb.Append("bit0~15(动作ID):0x202-向下滑动");
                    break;
                case 0x203:
                    sb.Append("bit0~15(动作ID):0x203-向左滑动");
                    break;
                case 0x204:
                    sb.Append("bit0~15(动作ID):0x204-向右滑动");
                    break;
                case 0x205:
                    sb.Append("bit0~15(动作ID):0x205-顺时针滑动");
                    break;
                case 0x206:
                    sb.Append("bit0~15(动作ID):0x206-逆时针滑动");
                    break;
                case 0x301:
                    sb.Append("bit0~15(动作ID):0x301-寄存器触发");
                    break;
                default:
                    // For an unlisted ID the text appends flag & 0xFF, which is only the low byte,
                    // so 0x0207 is shown as 7.
                    sb.Append("bit0~15(动作ID)数据异常:" + (flag & 0xFF));
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }
    }

    /// <summary>
    /// 部件动作集合
    /// </summary>
    public partial class WgtActOffsTab : ObjectOffsetTab<WgtAct>
    {
        protected override string GetTypeName()
        {
            return "->WgtAct";
        }
        protected override WgtAct CreateObject()
        {
            return new WgtAct();
        }
    }
}
