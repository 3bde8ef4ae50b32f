/*
 * Describes a timer component record and fills its node from a BinaryReader. GenerateStructNode
 * runs the base part first. It then reads the flag word, the cycle and delay counts, and relative
 * links to the trigger, end condition, operation groups, the two notify groups and the sound
 * settings. The flag word goes through ExplanFlag, which writes a readable hex and bit-0 summary
 * into the field's Explanation.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpTimer : StructBase
    {
        public uint _flag;                  //bit0(使用高速定时器)
        public int _cycle;                      //执行周期(单位0.1S，高速定时单位为0.01S)
        public int _nDelays;                    //延迟执行的周期数(0表示不延迟)
        public CondTrig
            _trig;

        public EndCond
            _end;

        public OperGrps
            _ops;

        public OperGrps[] _notify { get; private set; }

        public SndInf
            _snd;


        public TCmpTimer()
        {
            // Two slots, matching the before-operation and after-operation notify entries that
            // GenerateStructNode reads as _notify[0] and _notify[1].
            _notify = new OperGrps[2];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用高速定时器)\r\n")); //bit0(使用高速定时器)
            reader.ReadInt32(node, "_cycle", "执行周期", "执行周期(单位0.1S，高速定时单位为0.01S)"); //执行周期(单位0.1S，高速定时单位为0.01S)
            reader.ReadInt32(node, "_nDelays", "延迟执行的周期数", "延迟执行的周期数(0表示不延迟)"); //延迟执行的周期数(0表示不延迟)
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件",
                "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EndCond(), "_end", "结束条件",
                "->EndCond", "结束条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_ops", "执行操作",
                "->OperGrps", "执行操作");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知",
                "->OperGrps[]", "操作前通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知",
                "->OperGrps[]", "操作后通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(), "_snd", "播放声音",
                "->SndInf", "播放声音(填零表示不使用)");
        }

        /// <summary>
        /// Builds the flag's Explanation from its hex form plus the high-speed-timer state of bit
        /// 0. Only bit 0 is tested, so 0x3 shows ON and 0x2 shows OFF.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var num = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(num.GetHexStr());

            sb.AppendLine((num & 1u) == 1u ? "bit0(使用高速定时器):ON" : "bit0(使用高速定时器):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
