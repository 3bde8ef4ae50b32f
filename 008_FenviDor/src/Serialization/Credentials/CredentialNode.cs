/*
 * Writes the base node data, then Version as a 4-byte uint, then the password bytes. The Password
 * setter encodes and caches these bytes, so Serialize writes the value from the last assignment.
 */
using System.IO;
using FenviDor.Build.Common;
using SegmentSerialization;

namespace Serialization.Credentials {

	internal class CredentialNode : SerializableNode {
		public uint Version;
		private object password;
		private object passwordBytes;

		public string Password
		{
			get { return (string)password; }
			set {
				// A null value becomes the empty string, so encoding always receives a string.
				password = value ?? string.Empty;
				passwordBytes = EncodePassword(password, 8);
			}
		}

		public override void Serialize(BinaryWriter writer, StreamSegmentWriter segmentWriter) {
			base.Serialize(writer, segmentWriter);
			WriteVersion(writer, Version);
			// Write(byte[]) writes the raw bytes with no length prefix, so readers must know the
			// length.
			WriteBytes(writer, passwordBytes);
		}

		internal static object EncodePassword(object text, int length) {
			return UsefulExtension.GetAsciiBytes((string)text, length);
		}

		internal static void WriteVersion(object writer, uint version) {
			((BinaryWriter)writer).Write(version);
		}

		internal static void WriteBytes(object writer, object bytes) {
			((BinaryWriter)writer).Write((byte[])bytes);
		}
	}
}
