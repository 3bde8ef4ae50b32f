using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// A widget action: the low 16 bits of the flag select the trigger event, followed by its
    /// operation group, register trigger and post-delay.
    /// </summary>
    class WgtAct : StructBase
    {
        //WgtAct	36	元件动作
        //flag	4	结构体标志
        public UInt32 _flag;
        //bit0~15(动作ID)
        //(0x1-按下,0x2-弹起,0x3-双击)
        //(0x101-初始,0x102-结束)
        //(0x201-向上滑动,0x202-向下滑动,0x203-向左滑动,0x204-向右滑动,0x205-顺时针滑动,0x206-逆时针滑动)
        //(0x301-寄存器触发)


        //_ops	32	组合操作
        public OperGrps _ops;	

        //_trig	4	寄存器触发
        public CondTrig _trig;
        
        //_dly	4	执行后延迟
        //延迟执行的时间(单位百毫秒)
        public UInt32 _delay;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //flag	4	结构体标志
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~15(动作ID)\r\n//(0x1-按下,0x2-弹起,0x3-双击)\r\n//(0x101-初始,0x102-结束)\r\n//(0x201-向上滑动,0x202-向下滑动,0x203-向左滑动,0x204-向右滑动,0x205-顺时针滑动,0x206-逆时针滑动)\r\n//(0x301-寄存器触发)\r\n");
            // The explanation is attached before the relative reads so it exists even if a later
            // read fails.
            ExplanFlag(flagField);
            //_ops	32	组合操作
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new OperGrps();
            }, "_ops", "组合操作", "->OperGrps", "组合操作(位设置、字设置、弹窗口、执行宏等)");
            //_trig	4	寄存器触发
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new CondTrig();
            }, "_trig", "寄存器触发", "->CondTrig", "寄存器触发");
            //_dly	4	执行后延迟
            reader.ReadUInt32(node, "_delay", "延迟执行的时间", "延迟执行的时间(单位百毫秒)");
        }

        /// <summary>
        /// Only the low 16 bits are decoded; the high half of the flag is not shown.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            uint actionId = flag & 65535u;
            switch (actionId)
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
                    // The abnormal case prints only the low byte, so an unknown ID such as 0x1FF
                    // is reported as 255.
                    sb.Append("bit0~15(动作ID)数据异常:" + (flag & 255u));
                    break;
            }
            fieldItem.Explanation = sb.ToString();
        }
    }
}
