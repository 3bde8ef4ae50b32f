/*
 * Decodes a rectangle component: a relative closed graph, then the corner flag word, which
 * ExplanRt turns into a readable corner type and radius.
 */
using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    ///<summary>
    ///矩形构件
    ///</summary>
    internal class TCmpRect : StructBase
    {
        /// <summary>
        ///封闭图形 
        /// </summary>
        public TCloseGraph _graph;

        /// <summary>
        ///矩形倒角类型与尺寸 
        /// </summary>
        public uint _rtFlg;

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The node's description is replaced with a fixed note before any field is read.
            node.Description = "//111108:修改倒角类型和半径，与<FGL>中DrawPrm的定义一致。";
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph");
            ExplanRt(reader.ReadUInt32(node, "_rtFlg", "_rtFlg", "//bit8~11(倒角类型)-(0-无,1-直线,2-圆,3-,...)\r\n//bit12~21(倒角半径)//111101:最大1023"));
        }

        /// <summary>
        /// Bits 8 to 11 give the corner type and bits 12 to 21 the radius, so the radius is at most
        /// 1023. Example: 0x64100 gives type 1 (straight line) and radius 0x64 = 100. Types 3 to 15
        /// are reported as abnormal together with their value rather than rejected.
        /// </summary>
        private static void ExplanRt(FieldItem<uint> rtItem)
        {
            uint flag = rtItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("rtFlag:");
            sb.AppendLine(flag.GetHexStr());
            uint result = ((flag >> 8) & 0x0f);
            switch (result)
            {
                case 0:
                    sb.AppendLine("bit8~11(倒角类型)-0-无");
                    break;
                case 1:
                    sb.AppendLine("bit8~11(倒角类型)-1-直线");
                    break;
                case 2:
                    sb.AppendLine("bit8~11(倒角类型)-2-圆");
                    break;
                default:
                    sb.AppendLine("bit8~11(倒角类型)-数据异常" + ((flag >> 8) & 0x0f));
                    break;
            }
            sb.Append("bit12~21(倒角半径)为:" + ((flag >> 12) & 0x3ff));
            rtItem.Explanation = sb.ToString();
        }
    }
}
