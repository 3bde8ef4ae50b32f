/*
 * Decodes a component background entry: a flag word, a display condition, a flash period, a pen
 * and a brush. After the flag is read, ExplanFlag turns its low three bits into readable text
 * attached to that same field.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
	internal class WordLedItm : StructBase
	{
		public uint _flag;

		public CondLogic _Logic;

		public uint _flshTm;

		public TPen _pen;

		public TBrush _brh;

		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);
			node.Description = "元件背景";

			var _flagField = reader.ReadUInt32(node, "_flag", "_flag",
				 "/bit0(使用闪烁)\r\n" +
				"//bit1(改变边框)\r\n" +
				"//bit2(改变填充)\r\n");

			// Runs on the field returned by the flag read, so the explanation is built from the
			// value just decoded.
			ExplanFlag(_flagField);

			reader.ReadRelativeData(StartReadPosition, node, context, () => new CondLogic(), "_Logic", "显示条件", "->Logic");
			reader.ReadUInt32(node, "_flshTm", "闪烁周期", "闪烁周期");
			reader.ReadBaseData(node, context, () => new TPen(), "_pen", "画笔", "->TPen");
			reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "颜色", "->TBrush");
		}

		/// <summary>
		/// Builds the explanation as the hex value plus one ON/OFF line for each of bits 0 to 2;
		/// for example flag 5 (binary 101) gives bit0 ON, bit1 OFF, bit2 ON. Higher bits get no
		/// ON/OFF line.
		/// </summary>
		private void ExplanFlag(FieldItem<uint> fieldItem)
		{
			uint t = fieldItem.Value;
			StringBuilder sb = new StringBuilder();
			sb.Append("flag:");
			sb.AppendLine(t.GetHexStr());
			sb.AppendLine((t & 1) == 1 ? "bit0(使用闪烁):ON" : "bit0(使用闪烁):OFF");
			sb.AppendLine(((t >> 1) &  1) == 1 ? "bit1(改变边框):ON" : "bit1(改变边框):OFF");
			sb.AppendLine(((t >> 2) &  1) == 1 ? "bit2(改变填充):ON" : "bit2(改变填充):OFF");
			fieldItem.Explanation = sb.ToString();
		}
	}
}
