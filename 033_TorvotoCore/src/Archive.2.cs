/*
 * Reads or writes one binary stream through a BinaryReader or BinaryWriter, and the constructor
 * that ran decides which one, so each instance works in one direction only. The first byte of the
 * stream is a version byte: the writer emits it on construction and the reader loads it into
 * Version. IArchivable objects are written as a one-byte flag followed either by a type name and
 * whatever the object's Serialize emits, or by the index of an object already written. Type names
 * and opt-in strings are deduplicated the same way. Both sides fill the same three index lists in
 * the same order, so a reader decodes correctly only if it makes exactly the calls the writer
 * made, in the same sequence.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using ICSharpCode.Core;

namespace Torvoto.Core
{
	/// <summary>
	/// 序列化/反序列化类。
	/// </summary>
	public class Archive
	{
		#region Constants

		/// <summary>
		/// Object flags are grouped in contiguous ranges (null, 0x04-0x06 back-references,
		/// 0x10-0x13 new objects), and ReadArchivable dispatches on those ranges, so a new flag
		/// must stay inside its group or the range checks will misroute it.
		/// </summary>
		const System.Byte S_CLASS_FLAG_NULL = 0x00;
		const System.Byte S_CLASS_FLAG_REFERENCE8 = 0x04;
		const System.Byte S_CLASS_FLAG_REFERENCE16 = 0x05;
		const System.Byte S_CLASS_FLAG_REFERENCE32 = 0x06;
		const System.Byte S_CLASS_FLAG_BEGIN = 0x10;
		const System.Byte S_CLASS_FLAG_BEGIN_REFERENCE8 = 0x11;
		const System.Byte S_CLASS_FLAG_BEGIN_REFERENCE16 = 0x12;
		const System.Byte S_CLASS_FLAG_BEGIN_REFERENCE32 = 0x13;
		/// <summary>
		/// String flags are written only by the a_ref overloads. 0x20 marks an inline string, and
		/// 0x21-0x23 mark an index into Strings stored as 1, 2 or 4 bytes.
		/// </summary>
		const System.Byte S_STRING_FLAG_STRING = 0x20;
		const System.Byte S_STRING_FLAG_STRING_REFERENCE8 = 0x21;
		const System.Byte S_STRING_FLAG_STRING_REFERENCE16 = 0x22;
		const System.Byte S_STRING_FLAG_STRING_REFERENCE32 = 0x23;

		#endregion

		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(System.IO.BinaryReader a_reader) :
			this(a_reader, null) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(System.IO.BinaryReader a_reader, System.Object a_options) {
			// The version byte is read immediately, so the stream must already be positioned at
			// the start of an archive. An empty stream makes BinaryReader.ReadByte throw here.
			ArgumentCheck.IsNotNull(a_reader, "a_reader");
			m_reader = a_reader;
			m_options = a_options;
			// This overwrites the default of 1 with whatever the writer stored, so Version
			// reflects the stream, not this build.
			Version = ReadByte();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(System.IO.BinaryWriter a_writer) :
			this(a_writer, null) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(System.IO.BinaryWriter a_writer, System.Object a_options) {
			ArgumentCheck.IsNotNull(a_writer, "a_writer");
			m_writer = a_writer;
			m_options = a_options;
			// The header is written before any caller data, so the reading constructor always
			// finds it as the first byte. It holds the current Version, which is 1 unless a
			// subclass overrides the getter.
			Write(Version);
		}

		#endregion

		#region Static

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(System.IO.Stream a_stream) {
			// UTF-8 is the default encoding, and it decides how chars and strings are encoded. The
			// writer and the reader must use the same encoding.
			return NewForRead(a_stream, Encoding.UTF8);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(System.IO.Stream a_stream, System.Object a_options) {
			return NewForRead(a_stream, Encoding.UTF8, a_options);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(
			System.IO.Stream a_stream, System.Text.Encoding a_encoding) {
			return NewForRead(a_stream, a_encoding, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(System.IO.Stream a_stream, System.Text.Encoding a_encoding,
		                                 System.Object a_options) {
			// All NewForRead overloads end here. The options object is stored untouched and
			// exposed through Options for Serialize implementations to consult.
			return new Archive(new BinaryReader(a_stream, a_encoding), a_options);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(System.IO.Stream a_stream) {
			return NewForWrite(a_stream, Encoding.UTF8);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(System.IO.Stream a_stream, System.Object a_options) {
			return NewForWrite(a_stream, Encoding.UTF8, a_options);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(System.IO.Stream a_stream,
		                                  System.Text.Encoding a_encoding) {
			return NewForWrite(a_stream, a_encoding, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(System.IO.Stream a_stream, System.Text.Encoding a_encoding,
		                                  System.Object a_options) {
			// All NewForWrite overloads end here. Constructing the archive already writes the
			// version byte into a_stream.
			return new Archive(new BinaryWriter(a_stream, a_encoding), a_options);
		}

		#endregion

		#region Archive Members

		/// <summary>
		/// Exactly one of m_reader and m_writer is set, so IsRead and IsWrite are always opposites.
		/// Serialize implementations use them to choose a direction, because the same Serialize is
		/// called when writing and when reading.
		/// </summary>
		public virtual bool IsRead {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_reader != null; }
		}

		public virtual bool IsWrite {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_writer != null; }
		}

		public virtual BinaryReader Reader {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_reader; }
		}

		public virtual BinaryWriter Writer {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_writer; }
		}

		public virtual System.Object Options {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_options; }
		}

		public virtual System.Byte Version {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_version; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set { m_version = value; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Boolean ReadBoolean() {
			return m_reader.ReadBoolean();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Byte ReadByte() {
			return m_reader.ReadByte();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Byte[] ReadBytes() {
			// The 4-byte Int32 length prefix matches Write(byte[]). A negative length makes
			// BinaryReader.ReadBytes throw, and a stream that ends early returns fewer bytes than
			// requested.
			System.Int32 t_length = ReadInt32();
			return m_reader.ReadBytes(t_length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Char ReadChar() {
			return m_reader.ReadChar();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Char[] ReadChars() {
			// The prefix counts characters, not bytes, so the number of bytes consumed depends on
			// the encoding.
			System.Int32 t_length = ReadInt32();
			return m_reader.ReadChars(t_length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Decimal ReadDecimal() {
			return m_reader.ReadDecimal();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Double ReadDouble() {
			return m_reader.ReadDouble();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Int16 ReadInt16() {
			return m_reader.ReadInt16();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Int32 ReadInt32() {
			return m_reader.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Int64 ReadInt64() {
			return m_reader.ReadInt64();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.SByte ReadSByte() {
			return m_reader.ReadSByte();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Single ReadSingle() {
			return m_reader.ReadSingle();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.String ReadString() {
			return m_reader.ReadString();
		}

		/// <summary>
		/// a_ref must match the value the writer used for this string, because the false path has
		/// no flag byte and the two layouts cannot be told apart.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.String ReadString(System.Boolean a_ref) {
			System.Byte t_flag;
			
			if(a_ref == false) {
				return ReadString();
			}

			t_flag = ReadByte();
			// An inline string is appended to Strings, so later references resolve to it by
			// position.
			if(t_flag == S_STRING_FLAG_STRING) {
				return ReadNewString();
			}

			if(t_flag >= S_STRING_FLAG_STRING_REFERENCE8 && t_flag <= S_STRING_FLAG_STRING_REFERENCE32) {
				return ReadStringReference(t_flag);
			}

			throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnStringFlag}"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.UInt16 ReadUInt16() {
			return m_reader.ReadUInt16();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.UInt32 ReadUInt32() {
			return m_reader.ReadUInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.UInt64 ReadUInt64() {
			return m_reader.ReadUInt64();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.DateTime ReadDateTime() {
			// FromBinary reverses ToBinary, which keeps the DateTimeKind in the 64-bit value.
			return System.DateTime.FromBinary(ReadInt64());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Guid ReadGuid() {
			// The Guid constructor requires exactly 16 bytes and throws otherwise, so a corrupted
			// length prefix fails here.
			System.Byte[] t_bytes = ReadBytes();
			return new System.Guid(t_bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.Boolean a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.Byte a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.Byte[] a_buffer) {
			// Layout is a 4-byte length followed by the raw bytes. For example, a 3-byte array
			// takes 7 bytes in total. a_buffer must not be null.
			m_writer.Write(Convert.ToInt32(a_buffer.Length));
			m_writer.Write(a_buffer);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.Char a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.Char[] a_chars) {
			m_writer.Write(Convert.ToInt32(a_chars.Length));
			m_writer.Write(a_chars);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Decimal a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Double a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Int16 a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Int32 a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Int64 a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(SByte a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Single a_value) {
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(String a_value) {
			// BinaryWriter writes a 7-bit encoded length followed by the encoded bytes, and it
			// throws on null. This is the counterpart of the plain ReadString.
			m_writer.Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(String a_value, Boolean a_ref) {
			Int32 t_index;
			if(a_ref == false) {
				Write(a_value);
				return;
			}

			// Deduplication example: writing "a", "b", "a" with a_ref true emits 0x20 "a", then
			// 0x20 "b", then 0x21 followed by the byte 0x00, because "a" sits at index 0.
			t_index = Strings.IndexOf(a_value);
			if(t_index >= 0) {
				WriteStringReference(t_index);
				return;
			}

			// The string is added before it is written, matching ReadNewString, which reads and
			// then adds, so both sides assign the same index.
			Strings.Add(a_value);
			Write(S_STRING_FLAG_STRING);
			Write(a_value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(UInt16 value) {
			m_writer.Write(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(UInt32 value) {
			m_writer.Write(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(UInt64 value) {
			m_writer.Write(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.DateTime a_value) {
			m_writer.Write(a_value.ToBinary());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(System.Guid a_value) {
			// A Guid becomes 16 bytes plus the 4-byte prefix, 20 bytes in all, read back by
			// ReadGuid.
			System.Byte[] t_buffer = a_value.ToByteArray();
			Write(t_buffer);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual IArchivable ReadIArchivable() {
			// This is the public entry point for the object-graph format. It handles null,
			// back-references and new objects, and it is the counterpart of Write(IArchivable).
			return ReadArchivable();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(IArchivable a_object) {
			WriteArchivable(a_object);
		}

		#endregion

		#region Private Members

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Conditional("DEBUG")]
		void CheckCanWrite() {
			// The Conditional attribute removes calls to this method from builds without DEBUG, so
			// it can never be relied on to guard release code.
			if(IsWrite != false) {
				return;
			}

			throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.ArchiveCanNotWrite}"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Conditional("DEBUG")]
		void CheckCanRead() {
			if(IsRead != false) {
				return;
			}

			throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.ArchiveCanNotRead}"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void WriteArchivable(IArchivable a_object) {
			Int32 t_index;
			// A null object takes a single 0x00 byte, which ReadArchivable turns back into null.
			if(a_object == null) {
				Write(S_CLASS_FLAG_NULL);
				return;
			}

			// An object already in References is written only as its index, so an object reached
			// twice is serialized once and is read back as the same instance.
			t_index = References.IndexOf(a_object);
			if(t_index >= 0) {
				WriteObjectReference(t_index);
				return;
			}

			// The object is registered before its Serialize runs. If it refers back to itself
			// while serializing, that reference becomes an index instead of recursing again.
			// ReadNewObject registers in the same order, so the indices line up.
			References.Add(a_object);
			WriteTypeName(GetTypeName(a_object));

			a_object.Serialize(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void WriteObjectReference(Int32 a_index) {
			// The smallest width that holds the index is chosen. Index 200 becomes 0x04 followed
			// by one byte, 300 becomes 0x05 followed by a UInt16, and 70000 becomes 0x06 followed
			// by a UInt32.
			if(a_index >= 0 && a_index <= Byte.MaxValue) {
				Write(S_CLASS_FLAG_REFERENCE8);
				Write((Byte)a_index);
			} else if(a_index >= 0 && a_index <= UInt16.MaxValue) {
				Write(S_CLASS_FLAG_REFERENCE16);
				Write((UInt16)a_index);
			} else {
				Write(S_CLASS_FLAG_REFERENCE32);
				Write((UInt32)a_index);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		System.String GetTypeName(IArchivable a_object) {
			System.String t_name;
			Type t_type;

			t_type = a_object.GetType();
			if(t_type == null) {
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotGetType}"));
			}

			// The name comes from a virtual method, so subclasses can change it. Whatever is
			// written must be something ObjectCreator.GetType and CreateObject can resolve when
			// reading.
			t_name = GetAssemblyQualifiedName(t_type);
			if(String.IsNullOrEmpty(t_name)) {
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotGetTypeName}"));
			}

			return t_name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual System.String GetAssemblyQualifiedName(System.Type type) {
			return ObjectCreator.GetShortTypeName(type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void WriteTypeName(System.String a_name) {
			Int32 t_index;

			// The first occurrence of a type name is written inline after 0x10. Later occurrences
			// become 0x11-0x13 followed by the index, using the same width rule as object
			// references.
			t_index = TypeNames.IndexOf(a_name);
			if(t_index >= 0) {
				WriteTypeNameReference(t_index);
				return;
			}

			TypeNames.Add(a_name);
			Write(S_CLASS_FLAG_BEGIN);
			Write(a_name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void WriteTypeNameReference(Int32 a_index) {
			if(a_index >= 0 && a_index <= Byte.MaxValue) {
				Write(S_CLASS_FLAG_BEGIN_REFERENCE8);
				Write((Byte)a_index);
			} else if(a_index >= 0 && a_index <= UInt16.MaxValue) {
				Write(S_CLASS_FLAG_BEGIN_REFERENCE16);
				Write((UInt16)a_index);
			} else {
				Write(S_CLASS_FLAG_BEGIN_REFERENCE32);
				Write((UInt32)a_index);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IArchivable ReadArchivable() {
			Byte t_typeFlag;
			// Every object starts with one flag byte. An unknown flag throws instead of guessing,
			// because the rest of the stream could not be aligned.
			t_typeFlag = ReadByte();
			if(t_typeFlag == S_CLASS_FLAG_NULL) {
				return null;
			}

			if(t_typeFlag >= S_CLASS_FLAG_REFERENCE8 && t_typeFlag <= S_CLASS_FLAG_REFERENCE32) {
				return ReadObjectReference(t_typeFlag);
			}

			// This range includes 0x10, an inline type name, as well as the three type-name
			// references, and ReadTypeName tells them apart.
			if(t_typeFlag >= S_CLASS_FLAG_BEGIN && t_typeFlag <= S_CLASS_FLAG_BEGIN_REFERENCE32) {
				return ReadNewObject(t_typeFlag);
			}

			throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnTypeFlag}"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IArchivable ReadNewObject(Byte a_typeFlag) {
			String t_assemblyQualifiedName;
			IArchivable t_object;

			t_assemblyQualifiedName = ReadTypeName(a_typeFlag);
			if(String.IsNullOrEmpty(t_assemblyQualifiedName)) {
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotFindAssemblyQualifiedName}"));
			}

			// A type that resolves but does not implement IArchivable is rejected before it is
			// instantiated. If the type does not resolve, the decision falls to CreateObject, and
			// the cast check below still rejects a non-IArchivable result.
			Type t_type = ObjectCreator.GetType(t_assemblyQualifiedName);
			if(t_type != null && !typeof(IArchivable).IsAssignableFrom(t_type)) {
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotConvertToIArchivable}"));
			}

			t_object = ObjectCreator.CreateObject(t_assemblyQualifiedName) as IArchivable;
			if(t_object == null) {
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotConvertToIArchivable}"));
			}

			// The object is registered before Serialize fills it in, which mirrors
			// WriteArchivable. Back-references written during its own serialization therefore
			// resolve to this same instance.
			References.Add(t_object);

			t_object.Serialize(this);

			return t_object;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		System.String ReadTypeName(Byte a_typeFlag) {
			System.String t_name = null;
			switch (a_typeFlag) {
				case S_CLASS_FLAG_BEGIN: {
					// Only the inline case adds a name to TypeNames. The reference cases return
					// without adding, just as WriteTypeName adds only on first sight, which keeps
					// both lists the same length.
					t_name = ReadString();
					break;
				}

				case S_CLASS_FLAG_BEGIN_REFERENCE8: {
					return TypeNames[ReadByte()];
				}

				case S_CLASS_FLAG_BEGIN_REFERENCE16: {
					return TypeNames[ReadUInt16()];
				}

				case S_CLASS_FLAG_BEGIN_REFERENCE32: {
					return TypeNames[(Int32)ReadUInt32()];
				}

				default: {
					throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnTypeFlag}"));
				}
			}

			TypeNames.Add(t_name);

			return t_name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		IArchivable ReadObjectReference(Byte a_flag) {
			switch (a_flag) {
				case S_CLASS_FLAG_REFERENCE8: {
					// The index width follows the flag chosen by WriteObjectReference. A flag
					// outside the three cases throws.
					return References[ReadByte()];
				}

				case S_CLASS_FLAG_REFERENCE16: {
					return References[ReadUInt16()];
				}

				case S_CLASS_FLAG_REFERENCE32: {
					return References[(Int32)ReadUInt32()];
				}
			}

			throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnReferenceFlag}"));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void WriteStringReference(Int32 a_index) {
			// Same width rule as WriteObjectReference, using the string flag family, so index 256
			// takes 0x22 followed by a UInt16.
			if(a_index >= 0 && a_index <= Byte.MaxValue) {
				Write(S_STRING_FLAG_STRING_REFERENCE8);
				Write((Byte)a_index);
			} else if(a_index >= 0 && a_index <= UInt16.MaxValue) {
				Write(S_STRING_FLAG_STRING_REFERENCE16);
				Write((UInt16)a_index);
			} else {
				Write(S_STRING_FLAG_STRING_REFERENCE32);
				Write((UInt32)a_index);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		System.String ReadNewString() {
			// The body after the 0x20 flag is a plain BinaryWriter string, so it is read with the
			// non-ref ReadString.
			System.String t_value = ReadString();
			Strings.Add(t_value);
			return t_value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		System.String ReadStringReference(Byte a_flag) {
			switch (a_flag) {
				case S_STRING_FLAG_STRING_REFERENCE8: {
					// The index refers to the position the string received when it was first read
					// by ReadNewString.
					return Strings[ReadByte()];
				}

				case S_STRING_FLAG_STRING_REFERENCE16: {
					return Strings[ReadUInt16()];
				}

				case S_STRING_FLAG_STRING_REFERENCE32: {
					return Strings[(Int32)ReadUInt32()];
				}
			}

			throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnStringReferenceFlag}"));
		}

		/// <summary>
		/// These lists are created lazily and belong to a single Archive. Two archives over the
		/// same stream do not share tables, so one archive must read everything another one wrote.
		/// </summary>
		SmartIndexList<System.String> TypeNames {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				if(m_typeNames == null) {
					m_typeNames = new SmartIndexList<System.String>();
				}

				return m_typeNames;
			}
		}

		SmartIndexList<IArchivable> References {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				if(m_references == null) {
					m_references = new SmartIndexList<IArchivable>();
				}

				return m_references;
			}
		}

		SmartIndexList<System.String> Strings {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				if(m_strings == null) {
					m_strings = new SmartIndexList<String>();
				}

				return m_strings;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// This defaults to 1 and is written by the writing constructor. For a reader it is
		/// replaced by the stream's first byte.
		/// </summary>
		System.Byte m_version = 1;
		System.IO.BinaryReader m_reader;
		System.IO.BinaryWriter m_writer;
		System.Object m_options;
		SmartIndexList<System.String> m_typeNames;
		SmartIndexList<IArchivable> m_references;
		SmartIndexList<System.String> m_strings;

		#endregion
	}
}
