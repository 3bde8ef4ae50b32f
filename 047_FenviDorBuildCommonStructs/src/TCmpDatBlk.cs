/*
 * Reads a data-block chart that reuses a full chart component, read first. After it come a
 * direction flag, a sampling interval and entries for the trigger, clear, channel addresses and
 * parameters, and the time and data axis scales. ExplanDatFlag splits the direction flag into time
 * axis bits 0 and 1 and data axis bits 2 and 3, and names each through ExplanTimeDir and
 * ExplanDataDir.
 */
namespace FenviDor.Build.Common.Structs
{
    class TCmpDatBlk : StructBase
    {
        public TCmpChart _lst;
        
        /// <summary>
        /// //bit0~1(时间轴方向)-(0-向上,1-向下,2-向左,3-向右)
        /////bit2~3(数据轴方向)-(0-向上,1-向下,2-向左,3-向右)
        /// </summary>
        public uint _datFlg;
        /// <summary>
        /// 采样时间间隔(单位百毫秒)
        /// </summary>
        public uint _time;
        /// <summary>
        /// 触发条件
        /// </summary>
        public CondTrig _trig;
        /// <summary>
        /// 清除控制
        /// </summary>
        public Var _clear;
        /// <summary>
        /// 通道地址
        /// </summary>
        public ChartChnRegOffsTab _chReg;
        /// <summary>
        /// 通道信息
        /// </summary>
        public ChartChnPrmOffsTab _chInf;
        /// <summary>
        /// 时间轴刻度
        /// </summary>
        public TimeScaleInf _sclTime;
        /// <summary>
        /// 数据轴刻度
        /// </summary>
        public DataScaleInf _sclData;

        
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpChart(), "_lst", "曲线基础数据", "->TCmpChart", "曲线基础数据");
            ExplanDatFlag(reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0~1(时间轴方向)-(0-向上,1-向下,2-向左,3-向右)\r\n\t\t\t\t\t//bit2~3(数据轴方向)-(0-向上,1-向下,2-向左,3-向右)"));
            // _time counts hundreds of milliseconds, so a stored 5 is a 500 ms sampling interval;
            // it is read as a raw uint with no range check.
            reader.ReadUInt32(node, "_time", "_time", "采样时间间隔(单位百毫秒)");
            // The trigger condition and the clear Var sit between the interval and the channel
            // tables in the layout.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var", "清除控制");
            // Channel addresses are read before channel parameters; both tables are passed
            // StartReadPosition like the other referenced entries.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnRegOffsTab(), "_chReg", "通道地址", "->ChartChnRegOffsTab", "通道地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnPrmOffsTab(), "_chInf", "通道信息", "->ChartChnPrmOffsTab", "通道信息");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeScaleInf(), "_sclTime", "时间轴刻度", "->TimeScaleInf", "时间轴刻度");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataScaleInf(), "_sclDatas", "数据轴刻度", "->DataScaleInf", "数据轴刻度");
        }

        /// <summary>
        /// The header is labeled datFlag instead of flag. Example: 0xB gives time axis 0xB &amp; 3
        /// = 3 (right) and data axis (0xB &gt;&gt; 2) &amp; 3 = 2 (left).
        /// </summary>
        void ExplanDatFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("datFlag:");
            builder.AppendLine(value.GetHexStr());
            // The time axis line comes before the data axis line.
            ExplanTimeDir(builder, value);
            ExplanDataDir(builder, value);
            fieldItem.Explanation = builder.ToString();
        }

        static void ExplanDataDir(System.Text.StringBuilder sb, uint flag)
        {
            // Bits 2 and 3 form a two-bit value, so each of 0 to 3 names a direction: up, down,
            // left, right.
            var s = flag >> 2 & 3u;
            switch (s)
            {
                case 0:
                    sb.AppendLine("bit2~3(数据轴方向)-0-向上");
                    break;
                case 1:
                    sb.AppendLine("bit2~3(数据轴方向)-1-向下");
                    break;
                case 2:
                    sb.AppendLine("bit2~3(数据轴方向)-2-向左");
                    break;
                case 3:
                    sb.AppendLine("bit2~3(数据轴方向)-3-向右");
                    break;
                default:
                    throw new System.InvalidOperationException("异常的数据:" + s);
            }
        }
        static void ExplanTimeDir(System.Text.StringBuilder sb, uint flag)
        {
            // The lowest two bits hold the time axis direction, with the same up, down, left,
            // right mapping as the data axis.
            var s = flag & 3u;
            switch (s)
            {
                case 0:
                    sb.AppendLine("bit0~1(时间轴方向)-0-向上");
                    break;
                case 1:
                    sb.AppendLine("bit0~1(时间轴方向)-1-向下");
                    break;
                case 2:
                    sb.AppendLine("bit0~1(时间轴方向)-2-向左");
                    break;
                case 3:
                    sb.AppendLine("bit0~1(时间轴方向)-3-向右");
                    break;
                default:
                    throw new System.InvalidOperationException("异常的数据:" + s);
            }
        }
    }
}
