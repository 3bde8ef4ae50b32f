/*
 * Reads slider display settings and builds a readable explanation of the flag. After the flag come
 * the size, eight picture IDs and eight position bytes, and each ID is passed to
 * SearchHelper.InitSearchPicInfo as soon as it is read. ExplanFlag writes the hex value, then
 * ExplanStyle's text for bits 0~1, then the state of bit4, and stores the finished text on the
 * flag's FieldItem.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Interfaces;
using FenviDor.Build.Common.BaseStructs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 滑块数据个性化设置
    /// </summary>
    internal class GlobCmpPrm : StructBase
    {
        public uint _flag;//flag
        public Size _szState;//滑块尺寸(宽和高)
        public uint[] _ids;//图片资源库条目ID号
        public byte[] _pos;//表示8个状态图标的位置。bit0~2(水平位置)-(0-左,1-中,2-右)bit4~7(垂直位置)-(0-上,1-中,2-下))

        public GlobCmpPrm()
        {
            _szState = new Size();
            // The eight IDs and eight positions pair up one to one with the eight state icons.
            _ids = new uint[8];
            _pos = new byte[8];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag", "flag", "////bit0~2(元件初始化未获取数据前) -(0-不显示,1-显示0值,)\r\n//bit4(显示通讯错误图标)\r\n"));
            reader.ReadBaseData(node, context, () => new Size(), "_szState", "滑块尺寸(宽和高)", "->Size", "滑块尺寸(宽和高)");
            // The loop reads exactly eight IDs, matching the array length set in the constructor.
            for (var a = 0; a < 8; a++)
            {
                SearchHelper.InitSearchPicInfo(reader.ReadUInt32(node, "_id[" + a + "]", "图片资源库条目ID号", "图片资源库条目ID号"));
            }
            // The position bytes are recorded raw, and their horizontal and vertical bits are not
            // decoded here.
            reader.ReadBytes(node, 8, "_pos", "_pos", "表示8个状态图标的位置。bit0~2(水平位置)-(0-左,1-中,2-右)bit4~7(垂直位置)-(0-上,1-中,2-下))");
        }

        private void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            ExplanStyle(sb, flag);

            // Example: flag 0x11 has bit4 = 1, so this line reads ON, and ExplanStyle reports type
            // 1.
            sb.AppendLine((((flag >> 4) & 0x1) == 0x1) ? "bit4(显示通讯错误图标):ON" : "bit4(显示通讯错误图标):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        private void ExplanStyle(StringBuilder sb, uint flag)
        {
            // Only bits 0~1 are examined here; values 2 and 3 are shown as an unknown type.
            var type = flag & 0x3;
            // Example: flag 0x13 masks to 3 and falls to the default branch, which prints the
            // unknown type 3.
            switch (type)
            {
                case 0x00:
                    sb.AppendLine("bit0~1(元件初始化未获取数据前)-0-不显示");
                    break;
                case 0x01:
                    sb.AppendLine("bit0~1(元件初始化未获取数据前)-1-显示0值");
                    break;
                default:
                    sb.AppendLine("bit0~1(元件初始化未获取数据前)-未知的类型:" + type);
                    break;
            }
        }
    }
}
