/*
 * Reads a plan-time record. It reads a UInt32 weekday flag and explains each bit that is set, then
 * reads four raw bytes whose first three hold hour, minute and second.
 */
using System;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	partial class PlanTm : StructBase
    {


		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			base.GenerateStructNode(reader, node, context);

			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0~6(星期指示)-(表示周一~周日,每天对应一位)");
			ExplanFlag(flag);

			reader.ReadBytes(node, 4, "_tms", "_tms", "分别对应时,分,秒([0]~[2]对应时分秒)");
		}

		private static void ExplanFlag(FieldItem<UInt32> flagItem)
		{
			var flag = flagItem.Value;
			
			var sb = new StringBuilder();
			sb.Append("flag");
			sb.AppendLine(flag.GetHexStr());

			for (int i = 0; i < 7; i++)
			{
				if ((flag >> i & 1) == 1)
				{
					// DateTime.MinValue falls on a Monday, so bit i names the i-th weekday
					// counting from Monday. For example, flag 0x05 lists Monday and Wednesday in
					// the current culture's day names.
					sb.AppendLine("bit0~6(星期指示) " + "bit" + i.ToString() + " ON:" + new DateTime(DateTime.MinValue.AddDays(i).Ticks).ToString("dddd"));
				}
			}

		    flagItem.Explanation = sb.ToString();
		}
	}
}
