/*
 * Reads table print settings: a flag whose bits 8 to 10 select min, max and average printing,
 * header and footer window IDs, and a relative trigger Var at index 0. Only the root read sets the
 * node description.
 */
using FenviDor.Build.Common.Structs;
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// List_Print_结构定义
	/// </summary>
	public partial class ListPrint : StructBase
	{




		public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
		{
			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
				node.Description = "表格打印设置";
			}
            else
            {
                // In a nested read, the start position is taken before the first field so the
                // _trig reference gets the right base.
                this.StartReadPosition = reader.BaseStream.Position;
            }

            reader.ReadUInt32(node, "_flag", "_flag", "//bit8(打印最小值) \r\n        //bit9(打印最大值)\r\n        //bit10(打印平均值)", null, parentId);
			reader.ReadUInt32(node, "_headWinNo", "页眉窗口ID", "页眉窗口ID", null, parentId);
			reader.ReadUInt32(node, "_footWinNo", "页脚窗口ID", "页脚窗口ID", null, parentId);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_trig", "触发寄存器", "->Var", "触发寄存器", null, parentId, 0);

        }
	}
}
