/*
 * Reads and writes a binary stream of primitive values, strings and object graphs through one
 * wrapped BinaryReader or BinaryWriter, chosen at construction, so each instance works in one
 * direction only. The first byte of every stream is a version byte, written by the writing
 * constructors and read back by the reading ones. Objects, their type names and, on request,
 * strings are each entered into a per-instance table the first time they appear, and later
 * occurrences are written as a flag byte plus a 1, 2 or 4 byte table index. A reader can decode
 * such a stream only by calling the matching Read methods in exactly the order the writer called
 * Write, so that its tables fill in the same order and every index points at the same entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

using ICSharpCode.Core;

namespace Torvoto.Core
{
	using Encoding = System.Text.Encoding;

	/// <summary>
	/// Archive は、ストリームへの値とオブジェクトの保存・復元を提供します。
	/// </summary>
	public class Archive
	{
		#region Fields

		/// <summary>
		/// Defaults to 1, which the writing constructors put into the stream; the reading
		/// constructors replace it with the first byte of the stream.
		/// </summary>
		private byte m_version = 1;
		/// <summary>
		/// Exactly one of these two is non-null, because each constructor assigns only one and
		/// rejects null; IsRead and IsWrite are derived from this.
		/// </summary>
		private BinaryReader m_Reader;
		private BinaryWriter m_Writer;
		/// <summary>
		/// Stored as given and only handed back through Options; nothing in this class interprets
		/// it.
		/// </summary>
		private object m_Options;
		/// <summary>
		/// Type names already written or read, in first-seen order; a name's position is the index
		/// used in later type-name references, so writer and reader must add names in the same
		/// order.
		/// </summary>
		private SmartIndexList<string> m_ObjectTypeNames;
		/// <summary>
		/// Objects already written or read, in first-seen order; a repeated object is written as
		/// its index here, which keeps shared and cyclic references pointing at one instance after
		/// reading.
		/// </summary>
		private SmartIndexList<IArchivable> m_Objects;
		/// <summary>
		/// Strings written or read with reference mode on; only the two-argument string overloads
		/// use this table.
		/// </summary>
		private SmartIndexList<string> m_Strings;
		#endregion

		#region Flags

		/// <summary>
		/// Marker bytes that begin an object entry, apart from a new object, which starts directly
		/// with an ObjectTypeFlags byte; the three value groups (0 and 4 to 6, 16 to 19, 32 to 35)
		/// do not overlap, so ReadArchivable can tell the kind of entry from its first byte alone.
		/// </summary>
		private static class ObjectFlags
		{
			public const byte Null = 0;
			public const byte Reference1 = 4;
			public const byte Reference2 = 5;
			public const byte Reference4 = 6;
		}

		/// <summary>
		/// First byte of a new object: NewObject means the type name follows as a string, while the
		/// reference values mean a 1, 2 or 4 byte index into the type-name table follows.
		/// </summary>
		private static class ObjectTypeFlags
		{
			public const byte NewObject = 16;
			public const byte Reference1 = 17;
			public const byte Reference2 = 18;
			public const byte Reference4 = 19;
		}

		/// <summary>
		/// First byte of a string written with reference mode: String means the text follows, while
		/// the reference values give the width of the string-table index that follows.
		/// </summary>
		private static class StringFlags
		{
			public const byte String = 32;
			public const byte Reference1 = 33;
			public const byte Reference2 = 34;
			public const byte Reference4 = 35;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Archive の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="a_reader">読み込みに使用する BinaryReader。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(BinaryReader a_reader)
			: this(a_reader, null)
		{
		}

		/// <summary>
		/// Archive の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="a_reader">読み込みに使用する BinaryReader。</param>
		/// <param name="a_options">アーカイブのオプション。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(BinaryReader a_reader, object a_options)
		{
			// Checked before anything else, so a null reader fails here and not at the version
			// read below.
			ArgumentCheck.IsNotNull(a_reader, "a_reader");

			m_Reader = a_reader;
			m_Options = a_options;
			// Consumes the first byte of the stream, so the stream must be positioned where a
			// writing Archive began; the version is not validated here.
			Version = this.ReadByte();
		}

		/// <summary>
		/// Archive の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="a_writer">書き込みに使用する BinaryWriter。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(BinaryWriter a_writer)
			: this(a_writer, null)
		{
		}

		/// <summary>
		/// Archive の新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="a_writer">書き込みに使用する BinaryWriter。</param>
		/// <param name="a_options">アーカイブのオプション。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Archive(BinaryWriter a_writer, object a_options)
		{
			// A null writer fails here, before any byte is written.
			ArgumentCheck.IsNotNull(a_writer, "a_writer");

			m_Writer = a_writer;

			m_Options = a_options;
			// Emits the version byte as the first byte of the stream. The base constructor runs
			// this before any derived constructor body, so only an override of the Version getter
			// can change the byte written.
			this.Write(Version);
		}
		#endregion

		#region Constructor helpers

		/// <summary>
		/// 読み込みストリームのアーカイブを作成します。
		/// </summary>
		/// <remarks>
		/// <para>
		/// 単純に NewForRead(a_stream, Encoding.UTF8) を呼ぶだけです。
		/// </para>
		/// </remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(Stream a_stream)
		{
			// Reading and writing must use the same encoding, because string and char data are
			// decoded with it; both default to UTF-8 here.
			return NewForRead(a_stream, Encoding.UTF8);
		}

		/// <summary>
		/// 読み込みストリームのアーカイブを作成します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(Stream a_stream, object a_options)
		{
			return NewForRead(a_stream, Encoding.UTF8, a_options);
		}

		/// <summary>
		/// 読み込みストリームのアーカイブを作成します。
		/// </summary>
		/// <param name="a_stream">Stream クラスの新しいインスタンスを初期化します。</param>
		/// <param name="a_encoding">テキストの読み書きに必要な Encoding。</param>
		/// <returns>Archive クラスの新しいインスタンスを読み込み用でかつ、Stream クラスのインスタンスで初期化されます。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(Stream a_stream, Encoding a_encoding)
		{
			// The BinaryReader created here is owned by the returned archive and is never disposed
			// by this class.
			return new Archive(new BinaryReader(a_stream, a_encoding));
		}

		/// <summary>
		/// 読み込みストリームのアーカイブを作成します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForRead(Stream a_stream, Encoding a_encoding, object a_options)
		{
			return new Archive(new BinaryReader(a_stream, a_encoding), a_options);
		}

		/// <summary>
		/// 書き込みストリームのアーカイブを作成します。
		/// </summary>
		/// <remarks>
		/// <para>
		/// 単純に NewForWrite(a_stream, Encoding.UTF8) を呼ぶだけです。
		/// </para>
		/// </remarks>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(Stream a_stream)
		{
			return NewForWrite(a_stream, Encoding.UTF8);
		}

		/// <summary>
		/// 書き込みストリームのアーカイブを作成します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(Stream a_stream, object a_options)
		{
			return NewForWrite(a_stream, Encoding.UTF8, a_options);
		}

		/// <summary>
		/// 書き込みストリームのアーカイブを作成します。
		/// </summary>
		/// <param name="a_stream">Stream クラスの新しいインスタンスを初期化します。</param>
		/// <param name="a_encoding">テキストの読み書きに必要な Encoding。</param>
		/// <returns>Archive クラスの新しいインスタンスを書き込み用でかつ、Stream クラスのインスタンスで初期化されます。</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(Stream a_stream, Encoding a_encoding)
		{
			// Passes null options, the same as the single-argument writing constructor.
			return NewForWrite(a_stream, a_encoding, null);
		}

		/// <summary>
		/// 書き込みストリームのアーカイブを作成します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Archive NewForWrite(Stream a_stream, Encoding a_encoding, object a_options)
		{
			// The BinaryWriter is created here and is never flushed or disposed by this class, so
			// the caller has to flush the stream to get the bytes out.
			return new Archive(new BinaryWriter(a_stream, a_encoding), a_options);
		}
		#endregion

		#region IsRead

		/// <summary>
		/// Archive が読込用であれば true そうでなければ false を返します。
		/// </summary>
		public virtual bool IsRead
		{
			// True only for archives made by a reading constructor; the Serialize methods this
			// archive calls can use it to pick a direction.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_Reader != null; }
		}

		/// <summary>
		/// Archive が書込用であれば true を、そうでなければ false を返します。
		/// </summary>
		public virtual bool IsWrite
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_Writer != null; }
		}
		#endregion

		#region Reader, Writer

		/// <summary>
		/// このアーカイブの BinaryReader を返します。
		/// </summary>
		public virtual BinaryReader Reader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_Reader; }
		}

		/// <summary>
		/// アーカイブの BinaryWriter を返します。
		/// </summary>
		public virtual BinaryWriter Writer
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_Writer; }
		}
		#endregion

		#region Options

		/// <summary>
		/// このアーカイブの作成時に指定されたオプションを返します。
		/// </summary>
		public virtual object Options
		{
			// Returns the object given at construction unchanged, or null when the overload used
			// had no options.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_Options; }
		}
		#endregion

		#region Version

		/// <summary>
		/// このアーカイブのバージョンを返します。
		/// </summary>
		public virtual byte Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_version; }

			// Protected so that only this class and derived classes can change the version, as the
			// reading constructor does with the byte it reads.
			[MethodImpl(MethodImplOptions.NoInlining)]
			protected set { m_version = value; }
		}
		#endregion

		#region Read methods

		#region Read Primitives


		/// <summary>
		/// アーカイブから、型が1である1バイトを読み込み、読み込まれたバイトが0以外の場合はtrueそれ以外はfalseを返します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual bool ReadBoolean()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			// The CheckReadable call above is compiled only in DEBUG builds; without it, calling
			// this on a writing archive fails on the null reader instead.
			return m_Reader.ReadBoolean();
		}

		/// <summary>
		/// アーカイブから1バイトを読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual byte ReadByte()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadByte();
		}

		/// <summary>
		/// アーカイブからバイト配列を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual byte[] ReadBytes()
		{
			// The length prefix is a 4-byte Int32 written by Write(byte[]); for example a prefix
			// of 16 followed by 16 bytes returns a 16-byte array.
			int length = this.ReadInt32();
			return m_Reader.ReadBytes(length);
		}

		/// <summary>
		/// アーカイブから、文字と、基本ストリームの現在の文字位置を進める Encoding により用いたあるエンコードによるストリームを読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual char ReadChar()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadChar();
		}

		/// <summary>
		/// アーカイブから    整数の文字列を読み込み、Encoding により用いたあるエンコードでストリームから読み込まれたバイトから、文字配列をデコードします。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual char[] ReadChars()
		{
			// The prefix is a count of characters, not bytes, so the reader must use the same
			// encoding as the writer to decode that many characters.
			int length = this.ReadInt32();
			return m_Reader.ReadChars(length);
		}

		/// <summary>
		/// アーカイブから16バイトを読み込み、16バイトにある10進値を表す 10 進数値を返します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual decimal ReadDecimal()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadDecimal();
		}

		/// <summary>
		/// アーカイブから8バイト浮動小数点数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual double ReadDouble()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadDouble();
		}

		/// <summary>
		/// アーカイブから    2 の符号付きバイト整数値を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual short ReadInt16()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadInt16();
		}

		/// <summary>
		/// アーカイブから4バイト符号付き整数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual int ReadInt32()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadInt32();
		}

		/// <summary>
		/// アーカイブから8バイト符号付き整数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual long ReadInt64()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadInt64();
		}

		/// <summary>
		/// アーカイブから    8 の符号付きバイトを読み込んで、符号が 8 の符号なしバイトとしてストリーム位置を 1 進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual sbyte ReadSByte()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadSByte();
		}

		/// <summary>
		/// アーカイブから4バイト浮動小数点数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual float ReadSingle()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadSingle();
		}

		/// <summary>
		/// アーカイブから、基本ストリームの現在の文字位置を進める、Encodingにより使用される、エンコーディングを使用した文字列を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string ReadString()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadString();
		}

		/// <summary>
		/// ストリングを文字列参照可能で読み込みます。
		/// </summary>
		/// <param name="a_ref">文字列参照を使用する場合は true。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string ReadString(bool a_ref)
		{
			// a_ref must match the value passed to Write(string, bool) for the same item, because
			// the flagged and unflagged layouts differ and cannot be told apart.
			if (a_ref)
			{
				// The flag says whether the text follows inline or an index into the string table
				// follows.
				byte stringFlag = this.ReadByte();
				switch (stringFlag)
				{
					case StringFlags.String:
						return this.ReadNewString();

					case StringFlags.Reference1:
					case StringFlags.Reference2:
					case StringFlags.Reference4:
						return this.ReadStringReference(stringFlag);

					default:
						throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnStringFlag}"));
				}
			}
			// Without reference mode the string is read in BinaryReader's own length-prefixed
			// format, with no flag byte in front of it.
			return this.ReadString();
		}

		/// <summary>
		/// アーカイブから2バイト符号なし整数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual ushort ReadUInt16()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadUInt16();
		}

		/// <summary>
		/// アーカイブから4バイト符号なし整数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual uint ReadUInt32()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadUInt32();
		}

		/// <summary>
		/// アーカイブから8バイト符号なし整数を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual ulong ReadUInt64()
		{
			// ここでは、Version のチェックは行いません。
			this.CheckReadable();

			return m_Reader.ReadUInt64();
		}
		#endregion

		#region Editor specific

		/// <summary>
		/// アーカイブから DateTime を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual DateTime ReadDateTime()
		{
			// The Int64 comes from DateTime.ToBinary in the matching write, so both the ticks and
			// the DateTimeKind are restored.
			return DateTime.FromBinary(this.ReadInt64());
		}

		/// <summary>
		/// アーカイブから Guid　を読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual Guid ReadGuid()
		{
			// Reads a length-prefixed byte array; Guid needs exactly 16 bytes, which is what
			// Write(Guid) stores.
			return new Guid(this.ReadBytes());
		}
		#endregion
		#endregion

		#region Write methods

		#region Write Primitives

		/// <summary>
		/// +はtrueの場合バイトが1に等しい表し、falseの場合バイトが0に等しいとして書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(bool a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 1バイトを現バイトとして書き込みストリームの現在量を進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(byte a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// バッファをバイト配列に書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(byte[] a_buffer)
		{
			// Writes a 4-byte Int32 count ahead of the raw bytes so ReadBytes knows how many to
			// take; a 16-byte buffer takes 20 bytes in total.
			m_Writer.Write(Convert.ToInt32(a_buffer.Length));
			m_Writer.Write(a_buffer);
		}

		/// <summary>
		/// 文字と、基本ストリームの現在の文字位置を進める Encoding により用いたエンコードによるファイルストリームに現文字を書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(char a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// Encoding により用いたあるエンコードでストリームを整数プリフィクスに書き込みます。  文字配列を書き込んで、ストリーム内の現在位置をそのデータがストリームに書き込まれて書き込まれたバイトの数によって進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(char[] a_chars)
		{
			// The count written is the number of characters, matching ReadChars, which decodes
			// that many characters back.
			m_Writer.Write(Convert.ToInt32(a_chars.Length));
			m_Writer.Write(a_chars);
		}

		/// <summary>
		/// 16バイトを10進数の値として書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(decimal a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 現在の8バイト浮動小数点数をストリームに書き込み、ストリーム内の現在位置を8バイト進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(double a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 2バイトをストリームの現在符号付きバイトとして書き込んで、ストリーム内の現在位置を2進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(short a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 現在の4バイト符号付き整数をストリームに書込み、ストリーム内の現在位置を4バイト進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(int a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 現在の8バイト符号付き整数をストリームに書込み、ストリーム内の現在位置を8バイト進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(long a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 1バイト現符号付きバイトとしてストリームに書き込み、ストリーム内の現在位置を1進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(sbyte a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 現在の4バイト浮動小数点数ことを書き込みストリーム内の現在位置を4進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(float a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 文字列をファイルにストリーミングして、ストリームの現位置をEncoding に照らしてある符号化スキームの、またの現文字位置を映し透かしながらストリーム位置を進めます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(string a_value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			// BinaryWriter writes the string with its own length prefix, which is the format
			// ReadString() expects.
			m_Writer.Write(a_value);
		}

		/// <summary>
		/// 文字列を文字列参照可能で書き込みます。
		/// </summary>
		/// <param name="a_value">書き込む文字列。</param>
		/// <param name="a_ref">文字列参照を使用する場合は true。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(string a_value, bool a_ref)
		{
			if (a_ref)
			{
				// Looks the value up in the string table first; a string already written this way
				// costs only a flag byte and its index.
				int index = this.GetStrings().IndexOf(a_value);

				if (index >= 0)
				{
					// For example the 300th distinct string, index 299, is written as flag 34 and
					// a two-byte index.
					this.WriteStringReference(index);
				}
				else
				{
					// Added to the table before the text is written, the same order ReadNewString
					// uses, so both sides give the string the same index.
					this.GetStrings().Add(a_value);
					this.Write(StringFlags.String);
					this.Write(a_value);
				}
			}
			// 文字列参照なし
			else
			{
				// Plain mode writes no flag and leaves the string table untouched.
				this.Write(a_value);
			}
		}

		/// <summary>
		/// ushortを書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(ushort value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(value);
		}

		/// <summary>
		/// uintを書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(uint value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(value);
		}

		/// <summary>
		/// ulongを書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(ulong value)
		{
			// ここでは、Version のチェックは行いません。
			this.CheckWritable();

			m_Writer.Write(value);
		}
		#endregion

		#region Editor specific

		/// <summary>
		/// DateTimeを書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(DateTime a_value)
		{
			// ToBinary keeps the DateTimeKind along with the ticks, which ReadDateTime restores
			// with FromBinary.
			m_Writer.Write(a_value.ToBinary());
		}

		/// <summary>
		/// Guid　を書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(Guid a_value)
		{
			// The 16 bytes go out with a 4-byte length prefix, 20 bytes in all, matching ReadGuid.
			byte[] bytes = a_value.ToByteArray();
			this.Write(bytes);
		}
		#endregion
		#endregion

		#region IArchivable

		/// <summary>
		/// アーカイブから、IArchivableを読み込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual IArchivable ReadIArchivable()
		{
			// Reads whatever WriteArchivable produced: null, a reference to an earlier object, or
			// a new object whose Serialize is called on this archive.
			return this.ReadArchivable();
		}

		/// <summary>
		/// IArchivableをアーカイブに書き込みます。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void Write(IArchivable a_object)
		{
			// A null object is allowed and is written as a single zero byte.
			this.WriteArchivable(a_object);
		}
		#endregion

		#region Helper

		/// <summary>
		/// Marked Conditional("DEBUG"), so calls to it are removed from builds without the DEBUG
		/// symbol and the direction check only runs in debug builds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Conditional("DEBUG")]
		private void CheckWritable()
		{
			if (!this.IsWrite)
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.ArchiveCanNotWrite}"));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Conditional("DEBUG")]
		private void CheckReadable()
		{
			if (!this.IsRead)
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.ArchiveCanNotRead}"));
			}
		}

		/// <summary>
		/// 指定したオブジェクトをアーカイブに書き込みます。
		/// </summary>
		/// <remarks>
		/// <para>
		/// null の IArchivable に対して WriteObject() を呼び出せるようにした。
		/// </para>
		/// </remarks>
		/// <param name="archivable">書き込むオブジェクト。</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteArchivable(IArchivable archivable)
		{
			// Null objects are written as the single byte ObjectFlags.Null, which ReadArchivable
			// turns back into null.
			if (archivable != null)
			{
				// An object already in the table, for example one reached again through another
				// field, is written only as a reference so the reader gets back the same instance.
				int index = this.GetObjects().IndexOf(archivable);
				if (index >= 0)
				{
					this.WriteObjectReference(index);
				}
				else
				{
					// Added before Serialize runs, so if the object's graph reaches itself again
					// during Serialize the nested write finds it and emits a reference instead of
					// recursing.
					this.GetObjects().Add(archivable);

					string typeName = this.GetTypeName(archivable);

					// Writing the type name first also writes the object's leading byte, since a
					// new object begins with an ObjectTypeFlags value and carries no separate
					// object flag.
					this.WriteTypeName(typeName);

					// The object writes its own fields through this archive; on reading,
					// ReadNewObject calls the same Serialize method on a newly created instance.
					archivable.Serialize(this);
				}
			}
			else
			{
				this.Write((byte)0);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteObjectReference(int index)
		{
			// Picks the smallest width that holds the index: index 200 becomes flag 4 plus one
			// byte, index 300 becomes flag 5 plus a little-endian ushort (2C 01), and anything
			// above 65535 becomes flag 6 plus a uint.
			if (index >= 0 && index <= 255)
			{
				this.Write(ObjectFlags.Reference1);
				this.Write((byte)index);
			}
			else if (index >= 0 && index <= 65535)
			{
				this.Write(ObjectFlags.Reference2);
				this.Write((ushort)index);
			}
			else
			{
				this.Write(ObjectFlags.Reference4);
				this.Write((uint)index);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetTypeName(IArchivable archivable)
		{
			// The runtime type of the instance is what is recorded, not the static type of the
			// reference passed in.
			System.Type type = archivable.GetType();
			if (type == null)
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotGetType}"));
			}

			// Goes through the virtual GetAssemblyQualifiedName so a derived archive can change
			// the stored name; an empty or null result is rejected, because the reader cannot
			// create an object without a name.
			object typeName = this.GetAssemblyQualifiedName(type);
			if (string.IsNullOrEmpty((string)typeName))
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotGetTypeName}"));
			}

			return (string)typeName;
		}

		/// <summary>
		/// アーカイブに保存する型名を返します。
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual string GetAssemblyQualifiedName(System.Type type)
		{
			// The returned name is later passed to ObjectCreator.CreateObject on reading, so
			// whatever an override returns must be resolvable there.
			return ObjectCreator.GetShortTypeName(type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteTypeName(string typeName)
		{
			// A type name seen before is written as an index; the first object of each type
			// carries the full name.
			int index = this.GetObjectTypeNames().IndexOf(typeName);
			if (index >= 0)
			{
				this.WriteTypeNameReference(index);
			}
			else
			{
				// Added to the table before writing, matching ReadTypeName, which adds the name
				// right after reading it, so indices agree on both sides.
				this.GetObjectTypeNames().Add(typeName);
				this.Write(ObjectTypeFlags.NewObject);
				this.Write(typeName);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteTypeNameReference(int index)
		{
			if (index >= 0 && index <= 255)
			{
				this.Write(ObjectTypeFlags.Reference1);
				this.Write((byte)index);
			}
			else if (index >= 0 && index <= 65535)
			{
				this.Write(ObjectTypeFlags.Reference2);
				this.Write((ushort)index);
			}
			else
			{
				this.Write(ObjectTypeFlags.Reference4);
				this.Write((uint)index);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IArchivable ReadArchivable()
		{
			// The first byte of an object entry selects the case; a type flag means the object is
			// new and its type name follows.
			byte idFlag = this.ReadByte();

			switch (idFlag)
			{
				case ObjectFlags.Null:
					return null;

				case ObjectTypeFlags.NewObject:
				case ObjectTypeFlags.Reference1:
				case ObjectTypeFlags.Reference2:
				case ObjectTypeFlags.Reference4:
					// The flag byte just read is passed on because ReadTypeName needs it to know
					// whether a name or an index follows.
					return this.ReadNewObject(idFlag);

				case ObjectFlags.Reference1:
				case ObjectFlags.Reference2:
				case ObjectFlags.Reference4:
					return this.ReadObjectReference(idFlag);

				default:
					// Any byte outside the defined flag values means the stream is not in step
					// with the writer, and reading stops with an exception.
					throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnTypeFlag}"));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IArchivable ReadNewObject(byte typeFlag)
		{
			IArchivable obj = null;

			// Resolves the name from the stream or from the type-name table, depending on the flag
			// read earlier.
			string typeName = this.ReadTypeName(typeFlag);
			if (string.IsNullOrEmpty(typeName))
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotFindAssemblyQualifiedName}"));
			}

			// When the lookup yields a type that cannot be assigned to IArchivable, reading stops
			// before any instance is created; a null lookup result falls through to CreateObject.
			System.Type type = ObjectCreator.GetType(typeName);
			if (type != null && !typeof(IArchivable).IsAssignableFrom(type))
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotConvertToIArchivable}"));
			}

			// The instance is created from the name alone, and the cast to IArchivable turns any
			// other object into null, which is then rejected.
			obj = ObjectCreator.CreateObject(typeName) as IArchivable;

			if (obj == null)
			{
				throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.CannotConvertToIArchivable}"));
			}

			// Registered before Serialize so that references inside this object's own data back to
			// it resolve to this same instance, mirroring WriteArchivable.
			this.GetObjects().Add(obj);
			obj.Serialize(this);

			return obj;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadTypeName(byte typeFlag)
		{
			string typeName = null;

			switch (typeFlag)
			{
				// Only the NewObject case adds to the table; the reference cases return an
				// existing entry and leave the table unchanged.
				case ObjectTypeFlags.NewObject:
					typeName = this.ReadString();
					this.GetObjectTypeNames().Add(typeName);
					break;

				case ObjectTypeFlags.Reference1:
					// An index beyond the table's entries means the reader is out of step with the
					// writer.
					return this.GetObjectTypeNames()[this.ReadByte()];

				case ObjectTypeFlags.Reference2:
					return this.GetObjectTypeNames()[this.ReadUInt16()];

				case ObjectTypeFlags.Reference4:
					// The UInt32 index is cast to int for the table indexer, matching the uint the
					// writer produced from a non-negative int.
					return this.GetObjectTypeNames()[(int)this.ReadUInt32()];

				default:
					throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnTypeFlag}"));
			}

			return typeName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IArchivable ReadObjectReference(byte referenceFlag)
		{
			switch (referenceFlag)
			{
				case ObjectFlags.Reference1:
					// Returns the instance created or read earlier in this same archive, so the
					// reader gets one shared instance wherever the writer wrote the same object.
					return this.GetObjects()[this.ReadByte()];

				case ObjectFlags.Reference2:
					return this.GetObjects()[this.ReadUInt16()];

				case ObjectFlags.Reference4:
					return this.GetObjects()[(int)this.ReadUInt32()];

				default:
					throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnReferenceFlag}"));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteStringReference(int index)
		{
			// Same width choice as for objects: index 10 is written as flag 33 plus one byte,
			// index 70000 as flag 35 plus a uint.
			if (index >= 0 && index <= 255)
			{
				this.Write(StringFlags.Reference1);
				this.Write((byte)index);
			}
			else if (index >= 0 && index <= 65535)
			{
				this.Write(StringFlags.Reference2);
				this.Write((ushort)index);
			}
			else
			{
				this.Write(StringFlags.Reference4);
				this.Write((uint)index);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadNewString()
		{
			string str = this.ReadString();
			// Added in the same order as in Write(string, bool), so later reference indices
			// resolve to this string.
			this.GetStrings().Add(str);
			return str;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadStringReference(byte referenceFlag)
		{
			switch (referenceFlag)
			{
				case StringFlags.Reference1:
					// References can only point at strings already read in reference mode through
					// this same archive instance.
					return this.GetStrings()[this.ReadByte()];

				case StringFlags.Reference2:
					return this.GetStrings()[this.ReadUInt16()];

				case StringFlags.Reference4:
					return this.GetStrings()[(int)this.ReadUInt32()];

				default:
					throw new InvalidOperationException(StringParser.Parse("${res:Torvoto.Core.Archive.UnKonwnStringReferenceFlag}"));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private SmartIndexList<string> GetObjectTypeNames()
		{
			// Each table is created on first use and lives as long as this archive, so references
			// never cross from one Archive instance to another.
			if (m_ObjectTypeNames == null)
			{
				m_ObjectTypeNames = new SmartIndexList<string>();
			}
			return m_ObjectTypeNames;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private SmartIndexList<IArchivable> GetObjects()
		{
			if (m_Objects == null)
			{
				m_Objects = new SmartIndexList<IArchivable>();
			}
			return m_Objects;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private SmartIndexList<string> GetStrings()
		{
			if (m_Strings == null)
			{
				m_Strings = new SmartIndexList<string>();
			}
			return m_Strings;
		}
		#endregion
	}
}
