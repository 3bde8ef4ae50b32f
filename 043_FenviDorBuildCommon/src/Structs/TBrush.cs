/*
 * Reads a brush as three 32-bit fields (flag, pattern, background) and, for a top-level read only,
 * builds a readable explanation of the flag. The low four bits pick the main type, and for pattern
 * or gradient fills, bits 8 to 15 are decoded further by helpers that append to the same text.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 画刷结构
	/// </summary>
	public partial class TBrush : StructBase
	{

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			//_flag
			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3(主类型)-(0-不填充,1-图样填充,2-渐变填充,3-自定义图样)\r\n//bit8~15(副类型)-\r\n图样填充共27种(0-纯色,1-,...,26-砖型)\r\n渐变填充共22种(0~3-水平,4~7垂直,8~11斜上,12~15斜下,16~19角部,20~21中心)\r\n", null, parentId);
			// The flag explanation is attached only when the brush is read on its own, not as part
			// of a parent.
			if (string.IsNullOrEmpty(parentId))
			{
				ExplanFlag(flag);
			}
			//_pat
			reader.ReadUInt32(node, "_pat", "_pat", null, null, parentId);
			//_bk
			reader.ReadUInt32(node, "_bk", "_bk", null, null, parentId);
		}

		static void ExplanFlag(FieldItem<uint> flagItem)
		{
			var flag = flagItem.Value;
			StringBuilder sb = new StringBuilder();
			sb.Append("flag:"); sb.AppendLine(flag.GetHexStr());

			// Example: flag 0x0502 gives a main type of 2, so the gradient helper runs and sees 5
			// in bits 8 to 15, which lands in the vertical range.
			uint m1 = flag & 0xF;

			switch (m1)
			{
				case 0:
					sb.AppendLine("bit0~3(主类型):0-不填充");
					break;
				case 1:
					sb.AppendLine("bit0~3(主类型):1-图样填充");
					ExplanFill(sb, flag);
					break;
				case 2:
					sb.AppendLine("bit0~3(主类型):2-渐变填充");
					ExplanStep(sb, flag);
					break;
				case 3:
					sb.AppendLine("bit0~3(主类型):3-自定义图样");
					break;
				// Main types 4 to 15 are reported as abnormal, with their value.
				default:
					sb.AppendLine("bit0~3(主类型):数据异常" + (flag & 0xF));
					break;
			}

			flagItem.Explanation = sb.ToString();
		}

		static void ExplanFill(StringBuilder sb, uint flag)
		{
			// Only codes 0 and 26 have names, so flag 0x1A01 yields 26, brick; any other code is
			// written as a bare number.
			var f8 = (flag >> 8) & 0x0FF;

			switch (f8)
			{
				case 0:
					sb.Append("bit8~15(副类型)-图样填充:0-纯色");
					break;
				case 26:
					sb.Append("bit8~15(副类型)-图样填充:26-砖型");
					break;
				default:
					sb.Append("bit8~15(副类型)-图样填充:" + ((flag >> 8) & 0x0FF));
					break;
			}
		}

		static void ExplanStep(StringBuilder sb, uint flag)
		{
			var f8 = (flag >> 8) & 0x0FF;
			if (f8 >= 0 && f8 <= 3)
			{
				sb.Append("bit8~15(副类型)-渐变填充:0~3-水平");
				return;
			}
			if (f8 >= 4 && f8 <= 7)
			{
				sb.Append("bit8~15(副类型)-渐变填充:4~7垂直");
				return;
			}
			if (f8 >= 8 && f8 <= 11)
			{
				sb.Append("bit8~15(副类型)-渐变填充:8~11斜上");
				return;
			}
			if (f8 >= 12 && f8 <= 15)
			{
				sb.Append("bit8~15(副类型)-渐变填充:12~15斜下");
				return;
			}
			if (f8 >= 16 && f8 <= 19)
			{
				sb.Append("bit8~15(副类型)-渐变填充:16~19角部");
				return;
			}
			if (f8 >= 20 && f8 <= 21)
			{
				sb.Append("bit8~15(副类型)-渐变填充:20~21中心");
				return;
			}

			// Codes 22 to 255 fall outside every range above and are reported as abnormal.
			sb.Append("bit8~15(副类型):数据异常-" + f8);
		}
	}
}
