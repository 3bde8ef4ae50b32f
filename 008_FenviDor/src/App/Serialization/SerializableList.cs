using System;
using System.Collections.Generic;
using System.IO;
using SegmentSerialization;

namespace App.Serialization
{
	internal abstract class SerializableList<T> : SerializableNode where T : SerializableNode
	{
		private IList<T> items;

		public IList<T> GetItems()
		{
			return items;
		}

		private void SetItems(IList<T> value)
		{
			this.items = value;
		}

		/// <summary>
		/// Writes the base node fields, then a UInt32 item count, then each item; readers depend on
		/// this order.
		/// </summary>
		public override void Serialize(BinaryWriter writer, StreamSegmentWriter segmentWriter)
		{
			base.Serialize(writer, segmentWriter);
			BinaryObjectWriter objectWriter = new BinaryObjectWriter(writer, this.KHSen6wNm2());
			// Throws if items was never set, since GetItems then returns null.
			writer.Write(Convert.ToUInt32(this.GetItems().Count));
			foreach (T item in this.GetItems())
			{
				objectWriter.jtYNz3dA6t((ObjectReference)(object)item, segmentWriter);
			}
			// Called once after all items so the object writer can finish its output.
			objectWriter.iUne99itdr();
		}
	}
}
