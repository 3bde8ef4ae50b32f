/*
 * Extension methods that read values from a BinaryReader and, at the same time, record each value
 * as a FieldItem in a StructNode, so that parsing a binary file builds a tree of named fields with
 * their stream offsets. Scalar readers note the position before reading and add one field, while
 * array readers add one field per element. ReadBaseData parses a child structure stored inline at
 * the current position. The relative and absolute readers read a 4-byte offset, seek to its
 * target, hand a new child node to an IStructBase parser and link it from the offset field through
 * RelationNode. GetTypeName keeps a cache of short type names that every caller shares.
 */
namespace FenviDor.Build.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Torvoto.Annotations;

    internal static class BinaryReaderExtension
    {
        /// <summary>
        /// Cache of short type names keyed by Type, filled lazily by GetTypeName; entries are never
        /// removed.
        /// </summary>
        private static readonly Dictionary<Type, string> TypeNames = new Dictionary<Type, string>();

        public static IEnumerable<FieldItem<byte>> ReadBytes([NotNull]this BinaryReader reader, [NotNull]StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            var result = new List<FieldItem<byte>>();
            // Each element becomes its own field, named like "_data[0]" and "_data[1]", with its
            // own offset. A length of zero or less reads nothing and returns an empty list. The
            // list is built eagerly, so the bytes are consumed when the method is called rather
            // than when the result is enumerated.
            for (int i = 0; i < length; i++)
            {
                int position = reader.GetPosition();
                var child = new FieldItem<byte>(string.Format("{0}[{1}]", fieldDescription, i), string.Format("{0}[{1}]", fieldName, i), reader.ReadByte(), position, GetTypeName(typeof(byte[])), fieldDetail);
                node.Fields.Add(child);
                result.Add(child);
            }

            return result;
        }

        public static FieldItem<string> ReadString([NotNull]this BinaryReader reader, [NotNull]StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            // Uses Encoding.Default, so how the bytes decode depends on the runtime's default
            // encoding.
            return ReadString(reader, Encoding.Default, node, length, fieldName, fieldDescription, fieldDetail);
        }

        public static FieldItem<string> ReadString([NotNull]this BinaryReader reader, Encoding encoding, [NotNull]StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            int position = reader.GetPosition();
            byte[] data = reader.ReadBytes(length);
            // Every NUL character is dropped, not only trailing padding: "AB\0\0" becomes "AB" and
            // "A\0B" also becomes "AB".
            string value = encoding.GetString(data).Replace("\0", string.Empty);
            var result = new FieldItem<string>(fieldDescription, fieldName, value, position, detail: fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        public static FieldItem<string> ReadUnicode([NotNull]this BinaryReader reader, [NotNull]StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            int position = reader.GetPosition();
            // length counts UTF-16 code units, so a length of 4 consumes 8 bytes. NUL characters
            // are kept in the value.
            byte[] data = reader.ReadBytes(length * 2);
            string value = Encoding.Unicode.GetString(data);
            var result = new FieldItem<string>(fieldDescription, fieldName, value, position, detail: fieldDetail);
            node.Fields.Add(result);

            // 约定描述为空的为关联字段
            if (value.Length == 1)
            {
                // A one-character value also gets a ushort field holding its code unit, at the
                // same name and offset as the string field; "A" adds 65.
                node.Fields.Add(new FieldItem<ushort>(string.Empty, fieldName, value[0], position));
            }

            return result;
        }

        public static FieldItem<byte> ReadByte([NotNull]this BinaryReader reader, [NotNull]StructNode node, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            // Each scalar reader takes the offset before reading, so the field's position is the
            // value's first byte.
            int position = reader.GetPosition();
            var result = new FieldItem<byte>(fieldDescription, fieldName, reader.ReadByte(), position, detail: fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        public static FieldItem<short> ReadInt16([NotNull]this BinaryReader reader, [NotNull]StructNode node, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            int position = reader.GetPosition();
            var result = new FieldItem<short>(fieldDescription, fieldName, reader.ReadInt16(), position, detail: fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        public static FieldItem<int> ReadInt32([NotNull]this BinaryReader reader, [NotNull]StructNode node, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            int position = reader.GetPosition();
            var result = new FieldItem<int>(fieldDescription, fieldName, reader.ReadInt32(), position, detail: fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        public static FieldItem<ushort> ReadUInt16([NotNull]this BinaryReader reader, [NotNull]StructNode node, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            int position = reader.GetPosition();
            var result = new FieldItem<ushort>(fieldDescription, fieldName, reader.ReadUInt16(), position, detail: fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        public static FieldItem<uint> ReadUInt32([NotNull]this BinaryReader reader, [NotNull]StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string fieldTypeName = null)
        {
            int position = reader.GetPosition();
            // fieldTypeName, when given, labels the field. The relative and absolute readers pass
            // theirs through here for the offset field they read.
            var result = new FieldItem<uint>(fieldDescription, fieldName, reader.ReadUInt32(), position, fieldTypeName, fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        public static IEnumerable<FieldItem<uint>> ReadUInt32Array([NotNull]this BinaryReader reader, [NotNull]StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            var result = new List<FieldItem<uint>>();
            for (int i = 0; i < length; i++)
            {
                int position = reader.GetPosition();
                // Element fields are 4 bytes apart and labelled with the short name "UInt32[]".
                var child = new FieldItem<uint>(string.Format("{0}[{1}]", fieldDescription, i), string.Format("{0}[{1}]", fieldName, i), reader.ReadUInt32(), position, GetTypeName(typeof(uint[])), fieldDetail);
                node.Fields.Add(child);
                result.Add(child);
            }

            return result;
        }

        public static IEnumerable<FieldItem<ushort>> ReadUInt16Array([NotNull]this BinaryReader reader, [NotNull]StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            var result = new List<FieldItem<ushort>>();
            for (int i = 0; i < length; i++)
            {
                int position = reader.GetPosition();
                // Element fields are 2 bytes apart and labelled "UInt16[]".
                var child = new FieldItem<ushort>(string.Format("{0}[{1}]", fieldDescription, i), string.Format("{0}[{1}]", fieldName, i), reader.ReadUInt16(), position, GetTypeName(typeof(ushort[])), fieldDetail);
                node.Fields.Add(child);
                result.Add(child);
            }

            return result;
        }

        public static FieldItem<Guid> ReadGuid([NotNull]this BinaryReader reader, [NotNull]StructNode node, string fieldName, string fieldDescription, string fieldDetail = null)
        {
            int position = reader.GetPosition();

            // The value takes 64 bytes in the stream, and only the first 32 are decoded as ASCII
            // and parsed by Guid(string), which accepts 32 hex digits without hyphens. Text that
            // Guid cannot parse throws FormatException after all 64 bytes have been consumed, and
            // no field is added.
            byte[] data = reader.ReadBytes(64);
            var guidBytes = new byte[32];
            Array.Copy(data, 0, guidBytes, 0, 32);
            var result = new FieldItem<Guid>(fieldDescription, fieldName, new Guid(Encoding.ASCII.GetString(guidBytes)), position, detail: fieldDetail);
            node.Fields.Add(result);
            return result;
        }

        /// <summary>
        /// Parses a child structure stored inline at the current position, so the stream ends
        /// wherever the child's GenerateStructNode leaves it. The field and the child node are
        /// added to the parent before parsing, so a parse that throws still leaves them in the
        /// tree.
        /// </summary>
        public static StructNode ReadBaseData([NotNull]this BinaryReader reader, [NotNull]StructNode parentNode, [NotNull]GenerateContext context, [NotNull]Func<IStructBase> referenceAction, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            if (referenceAction == null)
            {
                throw new ArgumentNullException("referenceAction");
            }

            if (icon == null)
            {
                icon = Icons.BaseIcon;
            }

            var referenceNode = new StructNode(icon, fieldDescription);
            IStructBase reference = referenceAction();
            // The position is taken after referenceAction runs but before anything is read, so it
            // is the child's first byte.
            var field = new FieldItem<IStructBase>(fieldDescription, fieldName, reference, reader.GetPosition(), fieldTypeName, fieldDetail) { RelationNode = referenceNode };
            parentNode.Fields.Add(field);
            parentNode.Children.Add(referenceNode);
            reference.GenerateStructNode(reader, referenceNode, context);
            return referenceNode;
        }

        public static StructNode ReadRelativeData([NotNull]this BinaryReader reader, long startPosition, [NotNull]StructNode parentNode, [NotNull]GenerateContext context, Func<IStructBase> referenceAction, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null)
        {
            // Wraps the factory in an action that parses the created object into the child node at
            // the target offset.
            return ReadRelativeData(reader, startPosition, parentNode, context, node => referenceAction().GenerateStructNode(reader, node, context), fieldName, fieldDescription, fieldTypeName, fieldDetail, icon);
        }

        /// <summary>
        /// Reads a 4-byte offset measured from startPosition, parses the target, then returns to
        /// just after the offset, so callers can read a table of offsets one after another. For
        /// example, startPosition 0x100 with offset 0x40 parses at 0x140 and then resumes at the
        /// byte that follows the offset field.
        /// </summary>
        public static StructNode ReadRelativeData([NotNull]this BinaryReader reader, long startPosition, [NotNull]StructNode parentNode, [NotNull]GenerateContext context, Action<StructNode> action, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (icon == null)
            {
                icon = Icons.PtrIcon;
            }

            FieldItem<uint> field = ReadUInt32(reader, parentNode, fieldName, fieldDescription, fieldDetail, fieldTypeName);

            // 无效指针情况
            if (field.Value == 0)
            {
                // An offset of zero means no target. The offset field is still recorded, but no
                // child node is created and null is returned, so callers must handle a null node.
                return null;
            }

            // Saved after the offset field has been read, so the restore below continues with the
            // next field.
            long position = reader.BaseStream.Position;
            reader.BaseStream.Position = startPosition + field.Value;
            var referenceNode = new StructNode(icon, fieldDescription);
            field.RelationNode = referenceNode;
            parentNode.Children.Add(referenceNode);
            // Any exception from the parser is caught and discarded, so the position is still
            // restored and the partly filled child node stays in the tree.
            try
            {
                action(referenceNode);
            }
            catch (Exception)
            {
            }
            
            reader.BaseStream.Position = position;

            return referenceNode;
        }

        /// <summary>
        /// Reads entry index of a table of 4-byte offsets that starts at startPosition; index 3
        /// with startPosition 0x20 reads at 0x2C. It then seeks to that value as an absolute stream
        /// position, without adding startPosition. A value of zero is not handled separately, and
        /// the stream is left where the child's parsing ends instead of being restored.
        /// </summary>
        public static StructNode ReadAbsoluteData([NotNull]this BinaryReader reader, long startPosition, int index, [NotNull]StructNode parentNode, [NotNull]GenerateContext context, [NotNull]IStructBase reference, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            if (icon == null)
            {
                icon = Icons.PtrIcon;
            }

            reader.BaseStream.Position = startPosition + (4 * index);
            FieldItem<uint> field = ReadUInt32(reader, parentNode, fieldName, fieldDescription, fieldTypeName: fieldTypeName);
            reader.BaseStream.Position = field.Value;
            var referenceNode = new StructNode(icon, fieldDescription);
            field.RelationNode = referenceNode;
            parentNode.Children.Add(referenceNode);
            reference.GenerateStructNode(reader, referenceNode, context);
            return referenceNode;
        }

        public static int GetPosition([NotNull]this BinaryReader reader)
        {
            // checked makes the cast throw OverflowException for positions beyond int.MaxValue, so
            // offsets past 2 GiB cannot be taken through this method.
            return checked((int)reader.BaseStream.Position);
        }

        public static bool IsEnd([NotNull]this BinaryReader reader)
        {
            // True only when the position equals the length exactly.
            return reader.BaseStream.Position == reader.BaseStream.Length;
        }

        public static string GetTypeName(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (!TypeNames.ContainsKey(type))
            {
                // Strips the namespace and its dot: typeof(byte[]) has FullName "System.Byte[]"
                // and Namespace "System", which gives "Byte[]".
                TypeNames.Add(type, type.FullName.Replace(string.Format("{0}{1}", type.Namespace, Type.Delimiter), string.Empty));
            }

            return TypeNames[type];
        }
    }
}
