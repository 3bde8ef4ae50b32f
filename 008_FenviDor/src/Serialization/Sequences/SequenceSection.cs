/*
 * Writes a record as the base record content followed by three little-endian UInt32 values, 12
 * bytes in all.
 */
namespace Serialization.Sequences {
	class SequenceSection : zcBYrujOQjBgLJuqIwo.RecordBase
	{
		public uint ThirdValue;
		public uint FirstValue;
		public uint SecondValue;
		
		public override void WriteContent(System.IO.BinaryWriter writer, euxGbxjSDe0nqWD6M2s.SerializationContext context) {
			base.WriteContent(writer, context);
			// The bytes go out as ThirdValue, FirstValue, SecondValue, not in declaration order;
			// moving these lines changes the layout.
			WriteUInt32(writer, ThirdValue);
			WriteUInt32(writer, FirstValue);
			WriteUInt32(writer, SecondValue);
		}
		static void WriteUInt32(object writer, uint value) { ((System.IO.BinaryWriter)writer).Write(value); }
		static void InitializeSection() { AppRuntime.Bootstrap.wtpwAhpzcuI7p(); }
		static void InitializeStatics() { Bootstrap.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
		
		public SequenceSection() { InitializeSection(); }
		static SequenceSection() { InitializeStatics(); }
	}
}
