/*
 * Reads a global component parameter block: a flag word, a slider size, eight picture-library IDs,
 * and eight position bytes, one per state icon. A root read (empty parentId) also attaches a
 * decoded tooltip to the flag and passes each picture ID to SearchHelper. A nested read records
 * only the raw fields.
 */
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	public partial class GlobCmpPrm : StructBase
	{


		// uint

		// byte X 8


        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
            FieldItem<uint> idfFlag = reader.ReadUInt32(node, "_flag", "flag"
                , "////bit0~2(元件初始化未获取数据前) -(0-不显示,1-显示0值,)\r\n        //bit4(显示通讯错误图标)\r\n        //bit5~7(数值元件初始化未获取数据前) -(0-不显示,1-显示0值,)\r\n", null,parentId);
			if (string.IsNullOrEmpty(parentId))
			{
                // 执行一次
                ExplanFlag(idfFlag);
            }
            BinaryReaderExtension.ReadBaseData(reader, node, context, () => new Size(), "_szState", "滑块尺寸(宽和高)", "->Size", "滑块尺寸(宽和高)", null, parentId, 0);
			// Eight consecutive uint IDs, named _id[0] to _id[7], so 32 bytes come before the _pos
			// bytes.
			for (int i = 0; i < 8; i++)
			{
                FieldItem<uint> picId = reader.ReadUInt32(node, $"_id[{i}]", "图片资源库条目ID号","图片资源库条目ID号",null, parentId);
                if (string.IsNullOrEmpty(parentId))
                {
                    SearchHelper.InitSearchPicInfo(picId);
                }
            }
            BinaryReaderExtension.ReadBytes(reader, node, 8, "_pos", "_pos", "表示8个状态图标的位置。bit0~2(水平位置)-(0-左,1-中,2-右)bit4~7(垂直位置)-(0-上,1-中,2-下))", parentId);
        }        

		/// <summary>
		/// Builds the flag tooltip from three parts: the raw value in hex via GetHexStr, the bit0~1
		/// style line, and the bit4 on/off line; no other bits are decoded. For flag 0x11 the style
		/// is 1 (显示0值) and bit4 reads ON.
		/// </summary>
		private void ExplanFlag(FieldItem<uint> fieldItem)
		{
			uint flag = fieldItem.Value;
			StringBuilder strFlag = new StringBuilder();
			strFlag.Append("flag:");
			strFlag.AppendLine(flag.GetHexStr());
			ExplanStyle(strFlag, flag);
			strFlag.AppendLine((((flag >> 4) & 0x01) == 0x01) ? "bit4(显示通讯错误图标):ON" : "bit4(显示通讯错误图标):OFF");
			fieldItem.Explanation = strFlag.ToString();
		}

		private void ExplanStyle(StringBuilder sb, uint flag)
		{
			// Only bits 0 and 1 are examined here; a value of 2 or 3 is shown as an unknown type
			// in the tooltip.
			uint style = (flag & 3);
			switch (style)
			{
				case 0: sb.AppendLine("bit0~1(元件初始化未获取数据前)-0-不显示"); break;
				case 1: sb.AppendLine("bit0~1(元件初始化未获取数据前)-1-显示0值"); break;
				default:
					sb.AppendLine("bit0~1(元件初始化未获取数据前)-未知的类型:" + style); break;
			}
		}
	}
}
