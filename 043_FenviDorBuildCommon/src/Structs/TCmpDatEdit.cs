/*
 * Reads a data-output window record: a text-edit sub-structure, a format block read in place,
 * limit and calculation sub-structures, then the scientific-notation flag and digit count. A
 * top-level record also gets a note on the format specifiers as its description.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 数据输出窗口
	/// </summary>
	public partial class TCmpDatEdit : StructBase
	{
		/// <summary>
		/// _edit
		/// </summary>

		/// <summary>
		/// _fmt
		/// </summary>

		/// <summary>
		/// 上下限
		/// </summary>

		/// <summary>
		/// 运算
		/// </summary>

		/// <summary>
		/// 是否启用科学计数
		/// </summary>

		/// <summary>
		/// 科学尾数
		/// </summary>


		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			int id = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context);
				// This note is set only for a top-level record and is not set when the record is
				// nested.
				node.Description = "【注】\r\n”%d”：有符号数；\r\n”%u”：无符号数、BCD；\r\n”%x”：十六进制数；\r\n”%b”：二进制数；\r\n”%f”：单精度浮点数、双精度浮点数；\r\n数据类型在Var中定义，上述的无符号数、BCD、十六进制数、二进制数，均为无符号数类型。";
			}
			else
			{
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpTxtEdit(), "_edit", "_edit", "->TCmpTxtEdit", null, null, parentId, id++);
			// Read with ReadBaseData, which takes no start position, unlike the relative reads
			// around it; it still takes id 1 in the sequence 0 to 3.
			reader.ReadBaseData(node, context, () => new DataFmt(), "_fmt", "独立结构体", "->DataFmt", fieldDetail: null, parentId: parentId, currentId: id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new AlarmRange(), "_lmt", "上下限", "->AlarmRange", "上下限", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new DataCalc(), "_calc", "运算", "->DataCalc", "运算", null, parentId, id++);
			reader.ReadUInt32(node, "_flag", "是否启用科学计数", "是否启用科学计数", parentId: parentId);
			reader.ReadInt32(node, "_digitLen", "科学尾数", "科学尾数", parentId: parentId);
		}
	}
}
