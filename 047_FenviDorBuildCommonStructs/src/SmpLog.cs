/*
 * Reads one data-sampling definition: a flag, an id, the sampling interval, the point count and a
 * window number. References follow for the trigger condition, the pause and clear variables,
 * extended storage, the channel table and the sample address. ExplainFlag decodes the
 * stop-when-full bit, the window-only bit and the per-channel point count held in bits 8–15.
 * SmpSeg creates one of these for each sampling entry.
 */
using System.ComponentModel;
using System.IO;
using System.Text;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SmpLog : StructBase
    {
        public uint _flag;
        public uint _id;
        public uint _time;
        public uint _cnt;
        public uint _winId;
        public CondTrig _trig;
        public Var _pause;
        public Var _clear;
        public TExStore _store;
        public TChBkInfOffsTab _chs;

        /// <summary>
        /// The sample address is read last, after the channel table, under the field name _smp.
        /// </summary>
        public Var Smp { get; set; }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplainFlag(reader.ReadUInt32(node, "_flag", "_flag", "//bit0(采满自动停止)\r\n//bit6(仅在指定窗口有效) //120113\r\n//bit8~15(通道单次采集点数)//120708\r\n"));
            reader.ReadUInt32(node, "id", "id");
            reader.ReadUInt32(node, "_time", "采样时间间隔", "采样时间间隔(单位百毫秒),0表示不使用周期触发");
            reader.ReadUInt32(node, "_cnt", "采样点数", "采样点数");
            reader.ReadUInt32(node, "_winId", "指定窗口号有效", "指定窗口号有效//120113");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_pause", "暂停控制", "->Var", "暂停控制//120111");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var", "清除控制//120111");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TExStore(), "_store", "扩展存储", "->TExStore", "扩展存储");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TChBkInfOffsTab(), "_chs", "通道", "->TChBkInfOffsTab", "//111108:调整通道描述，方便扩展");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_smp", "采样地址", "->Var");
        }

        /// <summary>
        /// Bits 8–15 are reported as a number, not as ON/OFF. Example: for flag 0x0A41, (0x0A41
        /// &gt;&gt; 8) &amp; 0xFF = 10 points, and bit0 and bit6 are both ON.
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            sb.AppendLine((flag & 1) == 1 ? "bit0(采满自动停止):ON" : "bit0(采满自动停止):OFF");
            sb.AppendLine(((flag >> 6) & 1) == 1 ? "bit6(仅在指定窗口有效):ON" : "bit6(仅在指定窗口有效):OFF");
            sb.Append("bit8~15(通道单次采集点数)为:" + ((flag >> 8) & 0xFF));
            
            flagItem.Explanation = sb.ToString();
        }
    }
}
