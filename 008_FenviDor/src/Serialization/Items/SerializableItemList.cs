/*
 * Writes a list of item pairs as one node in the binary layout, after the base class's data. The
 * output is the item count, a version word, every item's id, and then every item's child node. It
 * closes with ChildWriter.Finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BPSNV026YVa2mpJT73x;
using k16yLOEeCF84WGq5NoL;
using LSnxUt29ypqsTK6dlti;
using RhFgP2EcsVk5jprVeXa;
using RuDOoL20k2sSolKSX4F;
using vdrEVEEde8c4nscPc36;

namespace Serialization.Items
{
	internal abstract class SerializableItemList<TItem, TValue> : GraphicLayoutInfo
		where TItem : GraphicLayoutInfo
		where TValue : GraphicLayoutInfo
	{
		protected uint Version;

		private IList<ItemPair<TItem, TValue>> items;

		public IList<ItemPair<TItem, TValue>> GetItems()
		{
			return items;
		}

		private void SetItems(IList<ItemPair<TItem, TValue>> value)
		{
			items = value;
		}

		public override void Write6(BinaryWriter writer, SegmentWriteContext context)
		{
			base.Write6(writer, context);
			ChildWriter childWriter = new ChildWriter(writer, GetNodeKind());
			// The count is written as a 32-bit unsigned value, and the reader needs it to know how
			// many ids and nodes follow.
			writer.Write(Convert.ToUInt32(GetItems().Count));
			writer.Write(Version);
			foreach (ItemPair<TItem, TValue> item in GetItems())
			{
				NodeWriteHelper.WriteId(writer, (object)item.Id, context);
			}
			// Nodes follow the ids in a second pass over the same list, in the same order, so
			// position n in each run belongs to the same item.
			foreach (ItemPair<TItem, TValue> item in GetItems())
			{
				childWriter.WriteChild((ChildNode)item.GetNode(), context);
			}
			childWriter.Finish();
		}
	}
}
