/*
 * Reads the recipe storage setting as one UInt32 flag and attaches an explanation of bit0 to it.
 */
using System;
using System.Linq;
using System.Text;
using Torvoto.Core.Useful;

namespace FenviDor.Build.Common.Structs
{
	class RcpSeg : StructBase
    {
		public UInt32 _flag;

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			node.Description = "配方存储介质设置。";

			var flag = reader.ReadUInt32(node, "_flag", "_flag", "配方存储介质");
			ExplanFlag(flag);
		}

		private static void ExplanFlag(FieldItem<UInt32> fieldItem)
		{
			var flag = fieldItem.Value;
			var sb = new StringBuilder();
			sb.Append("flag:");
			sb.AppendLine(flag.GetHexStr());

			// Only bit0 is decoded: 0 means no storage medium, 1 means one is used. The bit1–3
			// line below is a fixed legend of storage types, printed whatever the flag holds.
			switch ((flag) & 1)
			{
				case 0:
					sb.AppendLine("bit0: 0不使用存储介质");
					break;
				case 1:
					sb.AppendLine("bit0: 1适用存储介质");
					break;
				default:
					break;
			}

			sb.AppendLine("bit1~3(类型):0-不存储, 1-HMI, 2-SD, 3-USB1, 4-USB2");
			fieldItem.Explanation = sb.ToString();
		}
	}
}
