/*
 * Describes one recipe entry and reads it from the binary stream in a fixed order. The order is:
 * flag, word count, a 32-byte name, three Var addresses and a DataItemSet, ten Var operation
 * addresses, and last the row count. The flag explanation covers bits 8–10. The Name property
 * limits names to NameSize bytes, the same size used when the name is read.
 */
using System;
using System.Linq;
using System.Text;
using Torvoto.Core.Useful;

namespace FenviDor.Build.Common.Structs
{
	class RcpPrm : StructBase
    {
		public UInt32 _flag;
		public UInt32 _nWords;

		private string _name;
		private const int NameSize = 32;
		public string Name
		{
			get { return _name; }
			set
			{
				// Counts bytes, not characters, in Encoding.Default. Under a double-byte code page
				// a 17-character Chinese name is 34 bytes and is rejected, while 32 ASCII
				// characters pass; a null value makes GetBytes throw.
				if (Encoding.Default.GetBytes(value).Length > NameSize)
				{
					throw new ArgumentException("配方名称长度不能大于" + NameSize);
				}

				_name = value;
			}
		}

		public Var _index;
		public Var _clrNow;
		public Var _clrAll;
		public DataItemSet _itms { get; set; }

		public Var[] _oper;

		public UInt32 _nRows;

		public RcpPrm()
		{
			// Ten slots match the ten _oper sub-records read below; the elements stay null until
			// assigned.
			_oper = new Var[10];
		}

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			node.Description = "配方库条目内容";

			var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit8(使用外部地址做配方索引)\r\n//bit9(清除当前配方)\r\n//bit10(清除全部配方)\r\n//bit16(数据项描述_itms字段有效)");
			ExplainFlag(flag);

			reader.ReadInt32(node, "_nWords", "配方字数");
			reader.ReadString(node, NameSize, "_name", "配方名称");

			//4个从属数据
			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_index", "索引地址", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_clrNow", "清除当前", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_clrAll", "清除全部", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new DataItemSet();
			}, "_itms", "数据项描述", "->DataItemSet");

			//10个从属数据
			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[0]", "上方插行", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[1]", "下方插行", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[2]", "复制", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[3]", "剪切", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[4]", "粘贴", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[5]", "扩展字段1", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[6]", "扩展字段2", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[7]", "扩展字段3", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[8]", "扩展字段4", "->Var");

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new Var();
			}, "_oper[9]", "扩展字段5", "->Var");

			//配方组数
			reader.ReadInt32(node, "_nRows", "配方组数");
		}

		private static void ExplainFlag(FieldItem<UInt32> flagItem)
		{
			var flag = flagItem.Value;
			
			var sb = new StringBuilder();
			sb.Append("flag:");
			sb.AppendLine(flag.GetHexStr());

			// Flag 0x0500 reports bit8 ON, bit9 OFF and bit10 ON. The last line uses Append, so
			// the text has no trailing newline.
			sb.AppendLine((flag >> 8 & 1)==1 ? "bit8(使用外部地址做配方索引):ON" : "bit8(使用外部地址做配方索引):OFF");
			sb.AppendLine((flag >> 9 & 1)==1 ? "bit9(清除当前配方):ON" : "bit9(清除当前配方):OFF");
			sb.Append((flag >> 10 & 1)==1 ? "bit10(清除全部配方):ON" : "bit10(清除全部配方):OFF");
			flagItem.Explanation = sb.ToString();
		}
	}
}
