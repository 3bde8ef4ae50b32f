/*
 * Reads an output-control block: a flag word and one relative control-register Var at index 0. A
 * root read also labels the node.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 输出控制_结构定义
	/// </summary>
	public partial class OutputCtrl : StructBase
	{


		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
				node.Description = "输出说明";
			}
			else
			{
				// In a nested read, the position is saved before _flag so _ctl is read relative to
				// the struct start.
				this.StartReadPosition = reader.BaseStream.Position;
			}
			reader.ReadUInt32(node, "_flag", "_flag", "////bit0(输出位置//bit1(输出大小)", null, parentId);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_ctl", "控制寄存器", "->Var", "控制寄存器", null, parentId, 0);

        }
	}
}
