/*
 * Reads a history-mode block: a flag word, then one relative Var reference for history file
 * control, read at index 0.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// History_Mode_结构定义
	/// </summary>
	public partial class HistoryMode : StructBase
	{


		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				// A nested read records the current position first, because the _fileNo reference
				// is resolved against StartReadPosition.
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);

			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_fileNo", "历史文件控制", "->Var", "历史文件控制", null, parentId, 0);


		}
	}
}
