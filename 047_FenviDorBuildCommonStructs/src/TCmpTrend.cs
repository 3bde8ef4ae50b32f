/*
 * Reads a trend chart component record into a node. The shared chart data link comes first. Then
 * come the _trdFlg word, the sample segment ID, and relative links for channel info, both axis
 * scales, search, time span, current-clock display, time origin, browse variable and history mode.
 * ExplanFlag builds the flag word's Explanation and reports only the combined axis direction from
 * bits 0 to 3.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    partial class TCmpTrend : StructBase
    {











        /// <summary>
        /// Each read takes its bytes from the same reader in turn, so the call order must follow
        /// the stored field order; moving one call would shift every later field.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpChart(), "_lst", "曲线基础数据",
                "->TCmpChart", "曲线基础数据");
            ExplanFlag(reader.ReadUInt32(node, "_trdFlg",
                "_trdFlg", "//bit0~1(时间轴方向)-(0-向上,1-向下,2-向左,3-向右)\r\n//bit2~3(数据轴方向)-(0-向上,1-向下,2-向左,3-向右)\r\n//bit4(_timeSpan字段存在)\r\n//bit5(_nowClock字段存在)\r\n//bit6(_timeOrigin字段存在)\r\n//bit7(_brws字段存在)\r\n")); //bit0~1(时间轴方向)-(0-向上,1-向下,2-向左,3-向右)//bit2~3(数据轴方向)-(0-向上,1-向下,2-向左,3-向右)//bit4(_timeSpan字段存在)//bit5(_nowClock字段存在)//bit6(_timeOrigin字段存在)//bit7(_brws字段存在)
            reader.ReadUInt32(node, "_id", "_id", "数据采样段ID"); //数据采样段ID
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ChartChnPrmOffsTab(), "_chInf",
                "通道信息", "->ChartChnPrmOffsTab", "通道信息");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TimeScaleInf(), "_sclTime", "时间轴刻度",
                "->TimeScaleInf", "时间轴刻度");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DataScaleInf(), "_sclData", "数据轴刻度",
                "->DataScaleInf", "数据轴刻度");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SerchCtrl(), "_sch", "查询功能",
                "->SerchCtrl", "查询功能");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_timeSpan", "时间轴范围(单位分)",
                "->Var", "时间轴范围(单位分)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ClockDisp(), "_nowClock", "当前采样时间显示",
                "->ClockDisp", "当前采样时间显示");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_timeOrigin", "时间原点寄存器",
                "->Var", "时间原点寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_brws", "浏览寄存器", "->Var",
                "浏览寄存器");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new HistoryMode(), "_historyMode",
                "历史显示方式寄存器", "->HistoryMode", "历史显示方式寄存器");
        }

        /// <summary>
        /// Only two direction pairs are recognised, and every other combination of bits 0 to 3
        /// falls to the abnormal-data line. For example, 0x0 gives time 0 and data 0, and 0x7 gives
        /// time 3 and data 1; both print the abnormal message. Bits 4 to 7 are listed in the flag's
        /// description but are masked out here, so they never change this text.
        /// </summary>
        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var num = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(num.GetHexStr());
            // timeAxisDirection is bits 0-1 and dataAxisDirection is bits 2-3. For example, 0x3
            // gives timeAxisDirection=3 and dataAxisDirection=0, which shows as left to right;
            // 0xD gives timeAxisDirection=1 and dataAxisDirection=3, which shows as top to bottom.
            var timeAxisDirection = num & 3u;
            var dataAxisDirection = (num >> 2) & 3u;
            if (timeAxisDirection == 3 && dataAxisDirection == 0)
            {
                sb.AppendLine("方向:从左到右");
            }
            else if (timeAxisDirection == 1 && dataAxisDirection == 3)
            {
                sb.AppendLine("方向:从上到下");
            }
            else
            {
                sb.AppendLine("方向数据异常");
            }

            fieldItem.Explanation = sb.ToString();
        }
    }
}
