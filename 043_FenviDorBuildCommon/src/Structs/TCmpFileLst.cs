/*
 * Reads a file-list record: list base data, a flag word stored without decoding, a file-suffix
 * filter, an output variable for the file path, and four operation variables for copy, cut, paste
 * and delete.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	public partial class TCmpFileLst : StructBase
	{
		/// <summary>
		/// _lst
		/// </summary>

		/// <summary>
		/// _fileFlg
		/// </summary>

		/// <summary>
		/// _filter
		/// </summary>

		/// <summary>
		/// 文件路径输出
		/// </summary>



		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			int id = 0;
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context);
			}
			else
			{
				// Nested records use the current stream position as the anchor for their relative
				// reads.
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据", null, parentId, id++);
			reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0()", parentId: parentId);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new FileFilter(), "_filter", "文件后缀名", "->FileFilter", "文件后缀名", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_fileName", "文件路径输出", "->Var", "文件路径输出", null, parentId, id++);
			// The four _ops entries take ids 3 to 6, after _lst, _filter and _fileName at 0 to 2,
			// and carry no field detail.
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ops[0]", "复制", "->Var", null, null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ops[1]", "剪切", "->Var", null, null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ops[2]", "粘贴", "->Var", null, null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_ops[3]", "删除", "->Var", null, null, parentId, id++);
		}
	}
}
