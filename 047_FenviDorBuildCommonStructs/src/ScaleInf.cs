/*
 * Reads a scale description in stream order: flag, pen, major and minor division counts with their
 * tick lengths, integer and decimal digit counts, label font and two grid pens. Pens and the font
 * are read through ReadBaseData with new TPen and TFont objects. The flag explanation lists bits
 * 0–5 as ON or OFF, then the scale type from bits 8–10 and the position from bits 11–13.
 */
using System;
using System.Linq;
using System.Text;
using Torvoto.Core.Useful;

namespace FenviDor.Build.Common.Structs
{
	class ScaleInf : StructBase
    {
		public UInt32 _flag;
		public TPen _pen;
		public UInt32 _nDivs1;
		public UInt32 _len1;
		public UInt32 _nDivs2;
		public UInt32 _len2;
		public UInt32 _nInts;
		public UInt32 _nDecs;
		public TFont _ft;
		public TPen[] _gridPens;

		/// <summary>
		/// Fills the pen, the font and both grid-pen slots with new objects, so none of these
		/// fields is null after construction.
		/// </summary>
		public ScaleInf()
		{
			_pen = new TPen();
			_ft = new TFont();
			_gridPens = new TPen[2];
			_gridPens[0] = new TPen();
			_gridPens[1] = new TPen();
		}

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);
			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(显示线条)\r\n//bit1(显示轴)\r\n//bit2(显示次刻度)\r\n//bit3(显示标记)\r\n//bit4(刻度排序反向)" +
				"\r\n//bit5(显示格线)\r\n//bit8~bit10(刻度类型)-(0-水平,1-垂直, 3-弧)\r\n//bit11~bit13(刻度位置)-(0-上或左或内" +
				", 1-下或右或外, 2-居中)\r\n");
			ExplanFlag(flag);

			reader.ReadBaseData(node, context, () => { return new TPen();}, "_pen", "刻度线条", "->TPen", "刻度线条");
			reader.ReadUInt32(node, "_nDivs1", "主等分数", "主等分数");
			reader.ReadUInt32(node, "_len1", "主刻度长度", "主刻度长度");
			reader.ReadUInt32(node, "_nDivs2", "次等分数", "次等分数");
			reader.ReadUInt32(node, "_len2", "次刻度长度", "次刻度长度");
			reader.ReadUInt32(node, "_nInts", "整数位", "整数位");
			reader.ReadUInt32(node, "_nDecs", "小数位", "小数位");
			reader.ReadBaseData(node, context, () => { return new TFont();}, "_ft", "标记字体", "->TFont", "标记字体");
			reader.ReadBaseData(node, context, () => { return new TPen(); }, "_gridPens[0]", "_gridPens[0]", "->TPen[]", "[0]-主刻度格线");
			reader.ReadBaseData(node, context, () => { return new TPen(); }, "_gridPens[1]", "_gridPens[1]", "->TPen[]", "[0]-次刻度格线");
		}

		private static void ExplanFlag(FieldItem<UInt32> fieldItem)
		{
			var flag = fieldItem.Value;
			var sb = new StringBuilder();
			sb.Append("flag:");
			sb.AppendLine(flag.GetHexStr());

			sb.AppendLine((flag & 1) == 1 ? "bit0(显示线条):ON" : "bit0(显示线条):OFF");
			sb.AppendLine((flag >> 1 & 1) == 1 ? "bit1(显示轴):ON" : "bit1(显示轴):OFF");
			sb.AppendLine((flag >> 2 & 1) == 1 ? "bit2(显示次刻度):ON" : "bit2(显示次刻度):OFF");
			sb.AppendLine((flag >> 3 & 1) == 1 ? "bit3(显示标记):ON" : "bit3(显示标记):OFF");
			sb.AppendLine((flag >> 4 & 1) == 1 ? "bit4(刻度排序反向):ON" : "bit4(刻度排序反向):OFF");
			sb.AppendLine((flag >> 5 & 1) == 1 ? "bit5(显示格线):ON" : "bit5(显示格线):OFF");
			ExplanType(sb, flag);
			ExplanPos(sb, flag);

			fieldItem.Explanation = sb.ToString();
		}

		private static void ExplanPos(StringBuilder sb, UInt32 flag)
		{
			// Bits 11–13 give 0–7. Codes 0, 1 and 2 are named and the rest are reported with their
			// number; this last line is appended without a newline.
			var pos = flag >> 11 & ((1 << 3) - 1);
			switch (pos)
			{
				case 0:
					sb.Append("bit11~bit13(刻度位置)-0-上或左或内");
					break;
				case 1:
					sb.Append("bit11~bit13(刻度位置)-1-下或右或外");
					break;
				case 2:
					sb.Append("bit11~bit13(刻度位置)-2-居中");
					break;
				default:
					sb.Append("bit11~bit13(刻度位置)-数据异常:" + pos);
					break;
			}
		}

		private static void ExplanType(StringBuilder sb, UInt32 flag)
		{
			// Type 2 has no name here and, like 4–7, is reported as abnormal. Example: flag 0x0921
			// gives line and grid ON, type 1 vertical and position 1.
			var type = flag >> 8 & ((1<<3) - 1);
			switch (type)
			{
				case 0:
					sb.AppendLine("bit8~bit10(刻度类型)-0-水平");
					break;
				case 1:
					sb.AppendLine("bit8~bit10(刻度类型)-1-垂直");
					break;
				case 3:
					sb.AppendLine("bit8~bit10(刻度类型)-3-弧");
					break;
				default:
					sb.AppendLine("bit8~bit10(刻度类型)-数据异常:" + type);
					break;
			}
		}
	}
}
