// Torvoto.FastSerializer, its version attribute and the 7-bit reader/writer, as 008's build caches use them:
// FenviDor.Build.Metadata.MetadataManager and WindowMetadataManager write
// [Serializable] object graphs (FilesMetadata, lists and dictionaries of build records) to .dat files through
// BinaryWriterWith7BitEncodedInts and read them back, treating a SerializationException, InvalidCastException or
// FormatException as "no usable cache".
namespace Torvoto
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    ///     The version of a type's stored form: a file written under another version reads as a
    ///     <see cref="SerializationException"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class FastSerializerVersionAttribute : Attribute
    {
        public FastSerializerVersionAttribute(int version)
        {
            Version = version;
        }

        public int Version { get; }
    }

    /// <summary>
    ///     A binary writer whose 32-bit integers take one to five bytes.
    /// </summary>
    public class BinaryWriterWith7BitEncodedInts : BinaryWriter
    {
        public BinaryWriterWith7BitEncodedInts(Stream stream)
            : base(stream)
        {
        }

        public override void Write(int value)
        {
            Write7BitEncodedInt(value);
        }
    }

    /// <summary>
    ///     Reads what <see cref="BinaryWriterWith7BitEncodedInts"/> writes.
    /// </summary>
    public class BinaryReaderWith7BitEncodedInts : BinaryReader
    {
        public BinaryReaderWith7BitEncodedInts(Stream stream)
            : base(stream)
        {
        }

        public override int ReadInt32()
        {
            return Read7BitEncodedInt();
        }
    }

    /// <summary>
    ///     Writes a graph of [Serializable] objects (their fields, lists, dictionaries and arrays) and reads it back.
    ///     An object met twice is written once; each type is named once, with its version.
    /// </summary>
    public sealed class FastSerializer
    {
        private const string Magic = "FastSerializer";
        private const byte NullTag = 0;
        private const byte ReferenceTag = 1;
        private const byte ValueTag = 2;

        public void Serialize(BinaryWriter writer, object instance)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            writer.Write(Magic);
            new Writer(writer).WriteValue(instance);
        }

        public object Deserialize(BinaryReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            string magic;
            try
            {
                magic = reader.ReadString();
            }
            catch (EndOfStreamException)
            {
                magic = null;
            }

            if (magic != Magic)
            {
                throw new SerializationException("The stream was not written by FastSerializer.");
            }

            return new Reader(reader).ReadValue();
        }

        private static bool IsInline(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                   || type == typeof(Guid) || type == typeof(TimeSpan);
        }

        private static int VersionOf(Type type)
        {
            var attribute = (FastSerializerVersionAttribute)Attribute.GetCustomAttribute(type, typeof(FastSerializerVersionAttribute), false);
            return attribute?.Version ?? 0;
        }

        private static bool IsGeneric(Type type, Type definition)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == definition;
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (!type.IsSerializable)
            {
                throw new SerializationException($"Type '{type.FullName}' is not marked as serializable.");
            }

            var fields = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized)
                    .OrderBy(f => f.Name, StringComparer.Ordinal));
            }

            return fields.ToArray();
        }

        private sealed class Writer
        {
            private readonly BinaryWriter _writer;
            private readonly Dictionary<Type, int> _types = new Dictionary<Type, int>();
            private readonly ObjectIDGenerator _objects = new ObjectIDGenerator();

            public Writer(BinaryWriter writer)
            {
                _writer = writer;
            }

            public void WriteValue(object value)
            {
                if (value == null)
                {
                    _writer.Write(NullTag);
                    return;
                }

                var type = value.GetType();
                if (!type.IsValueType && type != typeof(string))
                {
                    bool firstTime;
                    var id = _objects.GetId(value, out firstTime);
                    if (!firstTime)
                    {
                        _writer.Write(ReferenceTag);
                        _writer.Write((int)id);
                        return;
                    }
                }

                _writer.Write(ValueTag);
                WriteType(type);
                if (IsInline(type))
                {
                    WriteInline(type, value);
                }
                else if (type.IsArray)
                {
                    var array = (Array)value;
                    if (array.Rank != 1)
                    {
                        throw new SerializationException("Only one-dimensional arrays can be serialized.");
                    }

                    _writer.Write(array.Length);
                    foreach (var item in array)
                    {
                        WriteValue(item);
                    }
                }
                else if (IsGeneric(type, typeof(List<>)))
                {
                    var list = (IList)value;
                    _writer.Write(list.Count);
                    foreach (var item in list)
                    {
                        WriteValue(item);
                    }
                }
                else if (IsGeneric(type, typeof(Dictionary<,>)))
                {
                    var dictionary = (IDictionary)value;
                    _writer.Write(dictionary.Count);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        WriteValue(entry.Key);
                        WriteValue(entry.Value);
                    }
                }
                else
                {
                    var fields = FieldsOf(type);
                    _writer.Write(fields.Length);
                    foreach (var field in fields)
                    {
                        WriteValue(field.GetValue(value));
                    }
                }
            }

            private void WriteType(Type type)
            {
                int index;
                if (_types.TryGetValue(type, out index))
                {
                    _writer.Write(index + 1);
                    return;
                }

                _types.Add(type, _types.Count);
                _writer.Write(0);
                _writer.Write(type.AssemblyQualifiedName);
                _writer.Write(VersionOf(type));
            }

            private void WriteInline(Type type, object value)
            {
                if (type == typeof(string))
                {
                    _writer.Write((string)value);
                }
                else if (type == typeof(DateTime))
                {
                    _writer.Write(((DateTime)value).ToBinary());
                }
                else if (type == typeof(Guid))
                {
                    _writer.Write(((Guid)value).ToByteArray());
                }
                else if (type == typeof(TimeSpan))
                {
                    _writer.Write(((TimeSpan)value).Ticks);
                }
                else
                {
                    switch (Type.GetTypeCode(type))
                    {
                        case TypeCode.Boolean: _writer.Write((bool)value); break;
                        case TypeCode.Char: _writer.Write((char)value); break;
                        case TypeCode.SByte: _writer.Write(Convert.ToSByte(value)); break;
                        case TypeCode.Byte: _writer.Write(Convert.ToByte(value)); break;
                        case TypeCode.Int16: _writer.Write(Convert.ToInt16(value)); break;
                        case TypeCode.UInt16: _writer.Write(Convert.ToUInt16(value)); break;
                        case TypeCode.Int32: _writer.Write(Convert.ToInt32(value)); break;
                        case TypeCode.UInt32: _writer.Write(Convert.ToUInt32(value)); break;
                        case TypeCode.Int64: _writer.Write(Convert.ToInt64(value)); break;
                        case TypeCode.UInt64: _writer.Write(Convert.ToUInt64(value)); break;
                        case TypeCode.Single: _writer.Write((float)value); break;
                        case TypeCode.Double: _writer.Write((double)value); break;
                        case TypeCode.Decimal: _writer.Write((decimal)value); break;
                        default: throw new SerializationException($"Type '{type.FullName}' cannot be serialized.");
                    }
                }
            }
        }

        private sealed class Reader
        {
            private readonly BinaryReader _reader;
            private readonly List<Type> _types = new List<Type>();
            private readonly List<object> _objects = new List<object>();

            public Reader(BinaryReader reader)
            {
                _reader = reader;
            }

            public object ReadValue()
            {
                var tag = _reader.ReadByte();
                if (tag == NullTag)
                {
                    return null;
                }

                if (tag == ReferenceTag)
                {
                    var id = _reader.ReadInt32();
                    if (id < 1 || id > _objects.Count)
                    {
                        throw new SerializationException("The stream refers to an object it does not hold.");
                    }

                    return _objects[id - 1];
                }

                if (tag != ValueTag)
                {
                    throw new SerializationException("The stream is damaged.");
                }

                var type = ReadType();
                if (IsInline(type))
                {
                    return ReadInline(type);
                }

                if (type.IsArray)
                {
                    var array = Array.CreateInstance(type.GetElementType(), ReadCount());
                    _objects.Add(array);
                    for (var i = 0; i < array.Length; i++)
                    {
                        array.SetValue(ReadValue(), i);
                    }

                    return array;
                }

                if (IsGeneric(type, typeof(List<>)))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    _objects.Add(list);
                    for (var count = ReadCount(); count > 0; count--)
                    {
                        list.Add(ReadValue());
                    }

                    return list;
                }

                if (IsGeneric(type, typeof(Dictionary<,>)))
                {
                    var dictionary = (IDictionary)Activator.CreateInstance(type);
                    _objects.Add(dictionary);
                    for (var count = ReadCount(); count > 0; count--)
                    {
                        var key = ReadValue();
                        dictionary.Add(key, ReadValue());
                    }

                    return dictionary;
                }

                var fields = FieldsOf(type);
                var instance = FormatterServices.GetUninitializedObject(type);
                if (!type.IsValueType)
                {
                    _objects.Add(instance);
                }

                if (ReadCount() != fields.Length)
                {
                    throw new SerializationException($"The stored form of '{type.FullName}' has other fields.");
                }

                foreach (var field in fields)
                {
                    field.SetValue(instance, ReadValue());
                }

                return instance;
            }

            private int ReadCount()
            {
                var count = _reader.ReadInt32();
                if (count < 0)
                {
                    throw new SerializationException("The stream is damaged.");
                }

                return count;
            }

            private Type ReadType()
            {
                var index = _reader.ReadInt32();
                if (index > 0)
                {
                    if (index > _types.Count)
                    {
                        throw new SerializationException("The stream refers to a type it does not name.");
                    }

                    return _types[index - 1];
                }

                var name = _reader.ReadString();
                var version = _reader.ReadInt32();
                var type = Type.GetType(name, false);
                if (type == null)
                {
                    throw new SerializationException($"Type '{name}' is not known.");
                }

                if (VersionOf(type) != version)
                {
                    throw new SerializationException($"Type '{type.FullName}' was stored as version {version}, not {VersionOf(type)}.");
                }

                _types.Add(type);
                return type;
            }

            private object ReadInline(Type type)
            {
                if (type == typeof(string))
                {
                    return _reader.ReadString();
                }

                if (type == typeof(DateTime))
                {
                    return DateTime.FromBinary(_reader.ReadInt64());
                }

                if (type == typeof(Guid))
                {
                    return new Guid(_reader.ReadBytes(16));
                }

                if (type == typeof(TimeSpan))
                {
                    return new TimeSpan(_reader.ReadInt64());
                }

                object value;
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Boolean: value = _reader.ReadBoolean(); break;
                    case TypeCode.Char: value = _reader.ReadChar(); break;
                    case TypeCode.SByte: value = _reader.ReadSByte(); break;
                    case TypeCode.Byte: value = _reader.ReadByte(); break;
                    case TypeCode.Int16: value = _reader.ReadInt16(); break;
                    case TypeCode.UInt16: value = _reader.ReadUInt16(); break;
                    case TypeCode.Int32: value = _reader.ReadInt32(); break;
                    case TypeCode.UInt32: value = _reader.ReadUInt32(); break;
                    case TypeCode.Int64: value = _reader.ReadInt64(); break;
                    case TypeCode.UInt64: value = _reader.ReadUInt64(); break;
                    case TypeCode.Single: value = _reader.ReadSingle(); break;
                    case TypeCode.Double: value = _reader.ReadDouble(); break;
                    case TypeCode.Decimal: value = _reader.ReadDecimal(); break;
                    default: throw new SerializationException($"Type '{type.FullName}' cannot be read.");
                }

                return type.IsEnum ? Enum.ToObject(type, value) : value;
            }
        }
    }
}
