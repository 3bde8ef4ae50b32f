/*
 * Writes a record as the base record content, then a tag and three AddressValueRecord values. A
 * ChunkWriter is created over the same writer once the base content is written. The tag goes
 * straight to the writer, while the three records go through the ChunkWriter in first, second,
 * third order. Finish is then called on the chunk. The accessors are plain get and set method
 * pairs over private fields.
 */
namespace Serialization.Records {
	class RecordSection : zcBYrujOQjBgLJuqIwo.RecordBase
	{
		uint tag;
		public uint Tag() { return tag; }
		public void SetTag(uint value) { tag = value; }
		
		global::Records.AddressValues.AddressValueRecord firstRecord;
		public global::Records.AddressValues.AddressValueRecord FirstRecord() { return firstRecord; }
		public void SetFirstRecord(global::Records.AddressValues.AddressValueRecord value) { firstRecord = value; }
		
		global::Records.AddressValues.AddressValueRecord secondRecord;
		public global::Records.AddressValues.AddressValueRecord SecondRecord() { return secondRecord; }
		public void SetSecondRecord(global::Records.AddressValues.AddressValueRecord value) { secondRecord = value; }
		
		global::Records.AddressValues.AddressValueRecord thirdRecord;
		public global::Records.AddressValues.AddressValueRecord ThirdRecord() { return thirdRecord; }
		public void SetThirdRecord(global::Records.AddressValues.AddressValueRecord value) { thirdRecord = value; }
		

		public override void WriteContent(System.IO.BinaryWriter writer, euxGbxjSDe0nqWD6M2s.SerializationContext context) {
			base.WriteContent(writer, context);
			// Created after base.WriteContent, so the base bytes are already in the stream; its
			// offset argument comes from NEEEdlW6La.
			BbD1SQjKbwGqXQxbaqC.ChunkWriter chunk = new BbD1SQjKbwGqXQxbaqC.ChunkWriter(writer, NEEEdlW6La());
			// The tag bypasses the ChunkWriter and is written directly as a little-endian UInt32,
			// after the chunk was created and before any record.
			WriteUInt32(writer, Tag());
			chunk.MisEGFg5D8(FirstRecord(), context);
			chunk.MisEGFg5D8(SecondRecord(), context);
			chunk.MisEGFg5D8(ThirdRecord(), context);
			// Called once, after the third record, on the single ChunkWriter created above.
			Finish(chunk);
		}
		static void WriteUInt32(object writer, uint value) { ((System.IO.BinaryWriter)writer).Write(value); }
		static void Finish(object chunk) { ((BbD1SQjKbwGqXQxbaqC.ChunkWriter)chunk).vFjEcwcIgh(); }
		static void InitializeSection() { AppRuntime.Bootstrap.wtpwAhpzcuI7p(); }
		static void InitializeStatics() { Bootstrap.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
		
		public RecordSection() { InitializeSection(); }
		static RecordSection() { InitializeStatics(); }
	}
}
