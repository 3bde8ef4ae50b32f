/*
 * Reads a data-send item: a flag, then signed _offset and _len integers. It then reads relative
 * references to the channel limits (LstChnPrm), the item name (TStr) and the discrete external
 * address (Var).
 */
using FenviDor.Build.Common.Structs;
using System;

namespace FenviDor.Build.Common.Structs
{
	/// <summary>
	/// 数据发送项目参数结构(ItemPrm)
	/// </summary>
	public partial class ItemPrm : StructBase
	{
		// uint

		// int

		// 	int




        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
			// Counts only the relative references: chnPrm is 0, _name is 1 and _var is 2. The
			// three scalar reads do not advance it.
			int index = 0;

			if (string.IsNullOrEmpty(parentId))
			{
				base.GenerateStructNode(reader, node, context, null);
			}
			else
			{
				this.StartReadPosition = reader.BaseStream.Position;
			}

			reader.ReadUInt32(node, "_flag", "_flag", null, null, parentId);
			reader.ReadInt32(node, "_offset", "_offset", null, parentId);
			reader.ReadInt32(node, "_len", "_len", null, parentId);
			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new LstChnPrm(), "chnPrm", "上下限等属性", "->LstChnPrm", "上下限等属性", null, parentId, index++);

			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TStr(), "_name", "元素名称", "->TStr", "元素名称", null, parentId, index++);
			
	
			reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_var", "离散外部地址(0表示不使用)", "->Var", "离散外部地址(0表示不使用)", null, parentId, index++);
        }
    }
}
