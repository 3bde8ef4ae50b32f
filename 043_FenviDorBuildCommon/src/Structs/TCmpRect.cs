/*
 * Reads a rectangle component record: a relative closed-graph header followed by a flag word that
 * packs the corner type and corner radius. At top level the node also gets a fixed description and
 * the flag gets a decoded explanation; nested reads skip both.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;
    using System.Text;
    using System.Windows;

    public partial class TCmpRect : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {                        
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "//111108:修改倒角类型和半径，与<FGL>中DrawPrm的定义一致。";
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }
            
            // The index is fixed at 0 because this is the only sub-struct read.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCloseGraph(), "_graph", "封闭图形", "->TCloseGraph", null, null, parentId, 0);
            FieldItem<uint> rtItem = reader.ReadUInt32(node, "_rtFlg", "_rtFlg", "//bit8~11(倒角类型)-(0-无,1-直线,2-圆,3-,...)\r\n//bit12~21(倒角半径)//111101:最大1023", null, parentId, false, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanRt(rtItem);
            }
        }

        /// <summary>
        /// Builds the flag's Explanation: the hex value, then bits 8–11 as the corner type and bits
        /// 12–21 as the radius (0–1023). For example, 0x00032200 gives type 0x322 &amp; 0xF = 2, a
        /// circle, and radius 0x32 &amp; 0x3FF = 50.
        /// </summary>
        private static void ExplanRt(FieldItem<uint> rtItem)
        {
            uint rtFlag = rtItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("rtFlag:");
            sb.AppendLine(rtFlag.GetHexStr());

            uint rtType = (rtFlag >> 8) & (0x000f);
            switch (rtType)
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
                // Types 3 to 15 are reported in the text as anomalous data rather than thrown.
                default:
                    sb.AppendLine("bit8~11(倒角类型)-数据异常" + ((rtFlag >> 8) & (0x000f)));
                    break;
            }
            
            uint rtRadius = (rtFlag >> 12) & (0x03ff);
            sb.Append("bit12~21(倒角半径)为:" + rtRadius);

            rtItem.Explanation = sb.ToString();
        }
    }
}
