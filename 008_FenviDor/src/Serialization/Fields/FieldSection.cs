/*
 * Writes a record as the base record content followed by FirstField, SecondField and ThirdField as
 * three little-endian UInt32 values, 12 bytes in declaration order.
 */
namespace Serialization.Fields {
	class FieldSection : zcBYrujOQjBgLJuqIwo.RecordBase
	{
		public uint FirstField;
		public uint SecondField;
		public uint ThirdField;
		
		/// <summary>
		/// The base content comes first, so the three fields always follow it in the stream.
		/// </summary>
		public override void WriteContent(System.IO.BinaryWriter writer, euxGbxjSDe0nqWD6M2s.SerializationContext context) {
			base.WriteContent(writer, context);
			WriteUInt32(writer, FirstField);
			WriteUInt32(writer, SecondField);
			WriteUInt32(writer, ThirdField);
		}
		static void WriteUInt32(object writer, uint value) { ((System.IO.BinaryWriter)writer).Write(value); }
		
		static void InitializeSection() { AppRuntime.Bootstrap.wtpwAhpzcuI7p(); }
		static void InitializeStatics() { Bootstrap.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
		
		public FieldSection() { InitializeSection(); }
		static FieldSection() { InitializeStatics(); }
	}
}
