/*
 * Reads a PLC control record: a UInt32 flag, a window ID, then four sub-records (trigger
 * condition, macro, sound and print info), each fetched through ReadRelativeData with a fresh
 * object. The flag is turned into a multi-line explanation and attached to the flag field. The
 * explanation covers the type code, two single-bit switches, the backlight mode and bit11.
 */
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	partial class PlcCtrLog : StructBase
    {

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			base.GenerateStructNode(reader, node, context);
			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~5(类型码)-(0-切换窗口,1-报告窗口号,2-背光灯控制,3-执行宏指令,4-声\r\n"
				+ "音控制,5-屏幕打印)\r\n//bit6(仅在指定窗口有效)\r\n//bit7(换页后地址清零)\r\n//bit8~10(背光灯控制类型)-(0-点亮,1-熄灭,2-调为最暗)\r\n//bit11(换页打开背光灯)");

			ExplainFlag(flag);

			reader.ReadUInt32(node, "_id", "窗口ID号", "指定窗口号有效");

			//从属数据
			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new CondTrig();
			}, "_trig", "触发条件", "->CondTrig", "触发条件(切换窗口功能，属于字触发(值变化触发))");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new MacInf();
			}, "_mac", "宏指令信息", "->MacInf");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new SndInf();
			}, "_snd", "声音信息", "->SndInf");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new ScrPrtInf();
			}, "_prt", "打印信息", "->ScrPrtInf");
		}

		private static void ExplainFlag(FieldItem<UInt32> flagItem)
		{
			var flag = flagItem.Value;
			
			var sb = new StringBuilder();
			sb.Append("flag:");
			sb.AppendLine(flag.GetHexStr());

			// The lines follow the flag layout: type code, bit6, bit7, backlight mode, then bit11.
			// The bit11 line uses Append, so the text ends without a trailing newline.
			ExplainControlType(sb, flag);
			sb.AppendLine((flag >> 6 & 1)==1 ? "bit6(仅在指定窗口有效):ON" : "bit6(仅在指定窗口有效):OFF");
			sb.AppendLine((flag >> 7 & 1)==1 ? "bit7(换页后地址清零):ON" : "bit7(换页后地址清零):OFF");
			ExplainBGLightDisplayType(sb, flag);
			sb.Append((flag >> 11 & 1)==1 ? "bit11(换页打开背光灯):ON" : "bit11(换页打开背光灯):OFF");
			flagItem.Explanation = sb.ToString();
		}

		private static void ExplainControlType(StringBuilder sb, UInt32 flag)
		{
			// Bits 0–5 give a code from 0 to 63. Only 0 through 5 have names; any other value is
			// reported as abnormal data with its number, so 0x27 reports 39.
			var code = flag & 0x3F;
			switch (code)
			{
				case 0:
					sb.AppendLine("bit0~5(类型码):0-切换窗口");
					break;
				case 1:
					sb.AppendLine("bit0~5(类型码):1-报告窗口号");
					break;
				case 2:
					sb.AppendLine("bit0~5(类型码):2-背光灯控制");
					break;
				case 3:
					sb.AppendLine("bit0~5(类型码):3-执行宏指令");
					break;
				case 4:
					sb.AppendLine("bit0~5(类型码):4-声音控制");
					break;
				case 5:
					sb.AppendLine("bit0~5(类型码):5-屏幕打印");
					break;
				default:
					sb.AppendLine("bit0~5(类型码):异常数据：" + code.ToString());
					break;
			}
		}

		private static void ExplainBGLightDisplayType(StringBuilder sb, UInt32 flag)
		{
			
			// (1 << 3) - 1 is the mask 7, so this extracts bits 8–10. Flag 0x0203 gives code 2
			// (dimmest), while codes 3 to 7 fall to the abnormal case.
			var code = flag >> 8 & ((1 << 3) - 1);
			switch (code)
			{
				case 0:
					sb.AppendLine("bit8~10(背光灯控制类型):0-点亮");
					break;
				case 1:
					sb.AppendLine("bit8~10(背光灯控制类型):1-熄灭");
					break;
				case 2:
					sb.AppendLine("bit8~10(背光灯控制类型):2-调为最暗");
					break;
				default:
					sb.AppendLine("bit8~10(背光灯控制类型):异常数据：" + code.ToString());
					break;
			}
		}
	}
}
