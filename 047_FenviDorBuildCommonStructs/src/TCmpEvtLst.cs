/*
 * Describes one stored event-list component as a tree of labelled nodes. GenerateStructNode lets
 * the base class read its part first. It then reads, in stored order from the same reader: a
 * nested list block, a 32-bit event flag, the from/to display range, a selection pen, four
 * status-info blocks and a control-register variable. Only the event flag is decoded further:
 * ExplanEvtFlg splits it into kind, sort order and acknowledge mode and attaches the text as the
 * field's explanation.
 */
using System.IO;
using System.Linq;
using System.Text;
using FenviDor.Build.Common.Interfaces;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpEvtLst : StructBase
    {
        /// <summary>
        /// 基础数据列表
        /// </summary>
        public TCmpList _lst;
        /// <summary>
        /// 事件列表标志
        /// </summary>
        public uint _evtFlg;
        /// <summary>
        /// EvtFlg-从第几个显示
        /// </summary>
        public uint _fromNo;
        /// <summary>
        /// EvtFlg-到第几个显示
        /// </summary>
        public uint _toNo;
        /// <summary>
        /// 选中时的颜色
        /// </summary>
        public TPen _selPen;
        /// <summary>
        /// 事件状态信息
        /// </summary>
        public EvtStatusInf[] _infs;
        /// <summary>
        /// 控制寄存器,值为0显示所有报警事件等
        /// </summary>
        public Var _ctrlReg;

        public TCmpEvtLst()
        {
            _selPen = new TPen();
            // Four slots, matching the four status blocks read below as _infs[0] to _infs[3]:
            // trigger, recover, acknowledged and unacknowledged.
            _infs = new EvtStatusInf[4];
        }

        #region Implementation of ILibObj

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            // The base call comes first, and the reads below continue from wherever the reader is
            // left; they pass StartReadPosition, which is inherited from StructBase.
            base.GenerateStructNode(reader, node, context);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据");
            // ReadUInt32 hands back the field item, so the explanation is attached as soon as the
            // flag is read; the long hint text only documents the bit layout.
            ExplanEvtFlg(reader.ReadUInt32(node, "_evtFlg", "_evtFlg", "//bit0~2(种类)-(0-走马灯,1-报警事件历史,2-当前报警事件)\r\n" +
                                                                             "//bit8~10(排序方式)-(0-按日期,1-按级别,2-按计数,)\r\n" +
                                                                             "//bit12~14(确认方式)-(0-单击,1-双击,2-长按)\r\n"
                ));
            reader.ReadUInt32(node, "_fromNo", "从_fromNo", "显示分组,从_fromNo");
            reader.ReadUInt32(node, "_toNo", "到_toNo", "显示分组,到_toNo");
            reader.ReadBaseData(node, context, () => new TPen(), "_selPen", "选中颜色", "->TPen", "选中颜色");
            // Each status block is read as its own relative item in index order, so swapping these
            // calls would attach the data to the wrong labels.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[0]", "状态信息,[0]-触发", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[1]", "状态信息,[1]-恢复", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[2]", "状态信息,[2]-确认", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtStatusInf(), "_infs[3]", "状态信息,[3]-未确认", "->EvtStatusInf[]", "状态信息,[0]-触发,[1]-恢复,[2]-确认,[3]-未确认");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ctrlReg", "控制寄存器", "->Var", "控制寄存器(值为0显示所有报警事件等)");
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Builds a multi-line text with the flag in hex, then one line each for bits 0-2, 8-10 and
        /// 12-14. For example, 0x2101 gives kind 1 (alarm history), sort 1 (by level) and
        /// acknowledge 2 (long press).
        /// </summary>
        private static void ExplanEvtFlg(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("evtFlg:");
            sb.AppendLine(flag.GetHexStr());
            ExplanType(sb, flag);
            ExplanSort(sb, flag);
            ExplanConf(sb, flag);
            fieldItem.Explanation = sb.ToString();
        }

        private static void ExplanConf(StringBuilder sb, uint flag)
        {
            // Shift binds tighter than &, so this is (flag >> 12) & 7, a value from 0 to 7; values
            // 3 to 7 fall to the default branch and are reported as abnormal data with the raw
            // number.
            uint confType = flag >> 12 & 7;
            switch (confType)
            {
                case 0:
                    sb.AppendLine("bit12~14(确认方式):0-单击");
                    break;
                case 1:
                    sb.AppendLine("bit12~14(确认方式):1-双击");
                    break;
                case 2:
                    sb.AppendLine("bit12~14(确认方式):2-长按");
                    break;
                default:
                    sb.AppendLine("bit12~14(确认方式)数据异常:" + confType);
                    break;
            }
        }

        private static void ExplanSort(StringBuilder sb, uint flag)
        {
            uint sortType = flag >> 8 & 7;
            switch (sortType)
            {
                case 0:
                    sb.AppendLine("bit8~10(排序方式):0-按日期");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(排序方式):1-按级别");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(排序方式):2-按计数");
                    break;
                default:
                    sb.AppendLine("bit8~10(排序方式)数据异常:" + sortType);
                    break;
            }
        }

        private static void ExplanType(StringBuilder sb, uint flag)
        {
            // Only the low three bits count here; the higher bits are handled by the other two
            // helpers.
            uint type = flag & 7;
            switch (type)
            {
                case 0:
                    sb.AppendLine("bit0~2(种类):0-走马灯");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(种类):1-报警事件历史");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(种类):2-当前报警事件");
                    break;
                default:
                    sb.AppendLine("bit0~2(种类)数据异常:" + type);
                    break;
            }
        }

        #endregion
    }
}
