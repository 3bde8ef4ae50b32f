/*
 * Reads scale limits: a flag whose bit8 turns scaling on and bit9 selects inverse scaling. Four
 * Var sub-records follow, two for the actual-value limits and two for the scaled-value limits,
 * each read through ReadRelativeData.
 */
using System;
using System.Linq;
using System.Text;
using Torvoto.Core.Useful;

namespace FenviDor.Build.Common.Structs
{
	class ScaleLmt : StructBase
    {
		public UInt32 _flag;
		public Var[] _objLmt;
		public Var[] _sclLmt;

		/// <summary>
		/// Two slots each for the actual and scaled limit pairs read below; the elements stay null
		/// until assigned.
		/// </summary>
		public ScaleLmt()
		{
			_objLmt = new Var[2];
			_sclLmt = new Var[2];
		}

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			node.Description = "比例上下限";

			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit8(比例开启)\r\n//bit9(反比例)");
			ExplanFlag(flag);

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_objLmt[0]", "_objLmt[0]", "->Var[]", "实际值上下限");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_objLmt[1]", "_objLmt[1]", "->Var[]", "实际值上下限");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_sclLmt[0]", "_sclLmt[0]", "->Var[]", "比例值上下限");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_sclLmt[1]", "_sclLmt[1]", "->Var[]", "比例值上下限");
		}

		private static void ExplanFlag(FieldItem<UInt32> fieldItem)
		{
			var flag = fieldItem.Value;
			var sb = new StringBuilder();
			sb.Append("flag:");
			sb.AppendLine(flag.GetHexStr());
			sb.AppendLine((flag >> 8 & 1) == 1 ? "bit8(比例开启):ON" : "bit8(比例开启):OFF");
			// Example: flag 0x0300 reports both bits ON. The last line uses Append, so the text
			// ends without a newline.
			sb.Append((flag >> 9 & 1) == 1 ? "bit9(反比例):ON" : "bit9(反比例):OFF");
			fieldItem.Explanation = sb.ToString();
		}
	}
}
