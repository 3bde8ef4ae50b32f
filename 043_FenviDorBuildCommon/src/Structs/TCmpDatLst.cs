/*
 * Reads a data-list record: list base data, a flag word and a sampling-segment id, then the
 * channel and statistics sub-structures. The flag word is stored with no decoded explanation.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	public partial class TCmpDatLst : StructBase
	{
		/// <summary>
		/// _lst
		/// </summary>

		/// <summary>
		/// _datFlg
		/// </summary>

		/// <summary>
		/// 数据采样段ID
		/// </summary>

		/// <summary>
		/// 通道信息
		/// </summary>

		/// <summary>
		/// 统计信息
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
				// When nested, the relative reads use the current stream position as their anchor
				// instead of going through the base call.
				this.StartReadPosition = reader.BaseStream.Position;
			}

			// Ids go 0, 1 and 2 to _lst, _title and _stat; the two plain integers take none.
			reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpList(), "_lst", "列表基础数据", "->TCmpList", "列表基础数据", null, parentId, id++);
			reader.ReadUInt32(node, "_datFlg", "_datFlg", "//bit0()\r\n", parentId: parentId);
			reader.ReadUInt32(node, "_id", "数据采样段ID", "数据采样段ID", parentId: parentId);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new LstChnPrmOffsTab(), "_title", "通道信息", "->LstChnPrmOffsTab", "通道信息", null, parentId, id++);
			reader.ReadRelativeData(StartReadPosition, node, context, () => new StatChnPrmOffsTab(), "_stat", "统计信息", "->StatChnPrmOffsTab", "统计信息", null, parentId, id++);
		}
	}
}
