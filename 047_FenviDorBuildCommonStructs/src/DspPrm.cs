/*
 * Reads a display-parameter record. It reads a flag with display mode, illegal-input handling,
 * error-notification and marquee bits, then a loop period and a gallery item id. It then follows
 * relative links to a state table, an error Var and a ScrollInf. ExplanFlag explains the flag item
 * at once: it writes the hex value, then the two multi-bit fields through ExplanShowMode and
 * ExplanWrongInput, then the two single bits. InitSearchGalleryInfo is called on the gallery id
 * item right after it is read.
 */
using System.IO;
using System.Text;
using WindowsFormsApplication1.Structs.Basic;
using FenviDor.Spy.Common;

namespace FenviDor.Build.Common.Structs
{
    class DspPrm : StructBase
    {
        /// <summary>
        /// 无效的数值显示(20字节大小)
        /// </summary>
        public uint _flag;
        /// <summary>
        /// 走马灯循环周期
        /// </summary>
        public uint _loopTm;
        /// <summary>
        /// 数值为当前值或动画时,非法范围输入时显示的图库项目序号
        /// </summary>
        public uint _gId;
        /// <summary>
        /// 数值为当前值时,出错状态对应的内容
        /// </summary>
        public StateItmOffsTab _state;
        /// <summary>
        /// (错误通知)输出
        /// </summary>
        public Var _error;
        /// <summary>
        /// 走马灯循环
        /// </summary>
        public ScrollInf _scroll;

        /// <inheritdoc />
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", nameof(_flag), "//bit0~2(显示模式)-( 0-普通,1-寄存器控制,2-自动循环,3-对应值)\r\n//bit8~10(非法输入)-(0-无操作,1-显示错误状态,2-保持当前状态)\r\n//bit11(错误通知)\r\n//bit12(走马灯)\r\n"));
            reader.ReadUInt32(node, "_loopTm", "循环周期", "循环周期(单位百毫秒)");
            var gid=reader.ReadUInt32(node,"_gId","图库ID号" , "图库ID号(位图,向量图)");
            // InitSearchGalleryInfo comes from FenviDor.Spy.Common and is called on the FieldItem
            // returned for _gId, not on a raw number.
            gid.InitSearchGalleryInfo();
            // _state is read with null as the last argument, unlike the other relative reads here,
            // which pass a description text.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new StateItmOffsTab(), "_state", nameof(_state), "->StateItmOffsTab", null);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_error", "错误通知", "->Var", "错误通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ScrollInf(), "_scroll", "走马灯", "->ScrollInf", "走马灯");
        }

        /// <summary>
        /// 解释flag
        /// </summary>
        /// <param name="fieldItem">入参</param>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            //显示模式
            ExplanShowMode(sb, flag);
            //非法输入
            ExplanWrongInput(sb, flag);

            // Bits 11 and 12 are single flags tested after shifting, so each prints ON or OFF
            // whatever the other fields hold. Flag 0x1902 gives mode 2 (auto loop), illegal input
            // 1 (show error state), bit11 ON and bit12 ON.
            sb.AppendLine(((flag >> 11) & 1) == 1 ? "bit11(错误通知):ON" : "bit11(错误通知):OFF");
            sb.AppendLine(((flag >> 12) & 1) == 1 ? "bit12(走马灯):ON" : "bit12(走马灯):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// 解释非法输入
        /// </summary>
        /// <param name="sb">入参</param>
        /// <param name="flag">入参</param>
        private static void ExplanWrongInput(StringBuilder sb, uint flag)
        {
            // Bits 8 to 10 are masked with 7, so values 3 to 7 reach the anomaly line. For 0x1902,
            // (0x1902 >> 8) & 7 = 1.
            var mode = (flag >> 8) & 7;
            switch (mode)
            {
                case 0:
                    sb.AppendLine("bit8~10(非法输入):0-无操作");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(非法输入):1-显示错误状态");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(非法输入):2-保持当前状态");
                    break;
                default:
                    sb.AppendLine("bit8~10(非法输入):数据异常:" + mode);
                    break;
            }
        }

        /// <summary>
        /// 解释显示模式
        /// </summary>
        /// <param name="sb">入参</param>
        /// <param name="flag">入参</param> 
        private static void ExplanShowMode(StringBuilder sb, uint flag)
        {
            // Only bits 0 to 2 are used; values 4 to 7 print the anomaly text with the number.
            var mode = flag & 7;
            switch (mode)
            {
                case 0:
                    sb.AppendLine("bit0~2(显示模式):0-普通(普通表示无指示灯功能)");
                    break;
                case 1:
                    sb.AppendLine("bit0~2(显示模式):1-寄存器控制");
                    break;
                case 2:
                    sb.AppendLine("bit0~2(显示模式):2-自动循环");
                    break;
                case 3:
                    sb.AppendLine("bit0~2(显示模式):3-对应值");
                    break;
                default:
                    sb.AppendLine("bit0~2(显示模式):数据异常:" + mode);
                    break;
            }
        }
    }
}
