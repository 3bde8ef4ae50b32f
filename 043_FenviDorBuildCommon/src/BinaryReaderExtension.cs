/*
 * Turns raw bytes from a BinaryReader into an inspectable tree of StructNode objects or into
 * database rows. Every Read method works in one of two modes. When parentId is empty it builds a
 * FieldItem recording the value and its stream position, and adds it to node.Fields. Otherwise it
 * sends the value to DALUtil.BatchInsert under parentId, and node is not touched. ReadBaseData,
 * ReadRelativeData and ReadAbsoluteData hand the stream to a child IStructBase, which recurses
 * back into these helpers. A per-thread set of target positions stops an offset that points back
 * into the current recursion path from being read again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common
{
    using Spy = FenviDor.Spy;

    /// <summary>
    /// BinaryReader扩展.
    /// </summary>
    static class BinaryReaderExtension
    {
        /// <summary>
        /// 缓存类型.
        /// </summary>
        private static readonly Dictionary<Type, string> TypeNames = new Dictionary<Type, string>();

        /// <summary>
        /// 当前递归路径上正在读取的位置.
        /// </summary>
        [ThreadStatic]
        private static HashSet<long> activePositions;

        /// <summary>
        /// 标记开始读取某位置，若该位置已在当前递归路径上则返回false.
        /// </summary>
        private static bool EnterPosition(long position)
        {
            // activePositions is [ThreadStatic], so each thread starts with null and creates its
            // own set on first use. Concurrent readers therefore never see each other's positions.
            if (activePositions == null)
            {
                activePositions = new HashSet<long>();
            }

            // HashSet.Add returns false for a position already in the set, which means that target
            // is still being read higher up the current recursion. Each true result must be
            // matched by a Remove in a finally block, or the position stays blocked for the rest
            // of the thread's life.
            return activePositions.Add(position);
        }

        /// <summary>
        /// 读取字节.
        /// </summary>
        public static IEnumerable<FieldItem<byte>> ReadBytes(this BinaryReader reader, StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)
        {
            // In database mode nothing is added to this list, so callers get an empty sequence and
            // can only use the result in tree mode.
            var returnFieldItems = new List<FieldItem<byte>>();
            for (var i = 0; i < length; i++)
            {
                var returnValue = reader.ReadByte();
                // Element names get an index suffix, so field "_b" with length 3 yields "_b[0]",
                // "_b[1]" and "_b[2]". The same names are used as database keys.
                if (string.IsNullOrEmpty(parentId))
                {
                    var position = reader.GetPosition();
                    var field = new FieldItem<byte>(
                             string.Format("{0}[{1}]", fieldDescription, i),
                             string.Format("{0}[{1}]", fieldName, i),
                             returnValue,
                             position,
                             GetTypeName(typeof(byte[])),
                             fieldDetail);

                    node.Fields.Add(field);
                    returnFieldItems.Add(field);
                }
                else
                {
                    // Each byte becomes its own database row, keyed by parentId and the indexed
                    // name, with the byte's decimal text as the value.
                    Spy.Common.DAL.DALUtil.BatchInsert(parentId, string.Format("{0}[{1}]", fieldName, i), returnValue.ToString());
                }
            }

            return returnFieldItems;
        }

        /// <summary>
        /// 获取类型名.
        /// </summary>
        public static string GetTypeName(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // The cache stores FullName with the namespace prefix and delimiter removed. For
            // example, typeof(uint[]) has FullName "System.UInt32[]", and removing "System."
            // leaves "UInt32[]".
            if (!TypeNames.ContainsKey(type))
            {
                TypeNames.Add(type, type.FullName.Replace(string.Format("{0}{1}", type.Namespace, Type.Delimiter), string.Empty));
            }

            return TypeNames[type];
        }

        /// <summary>
        /// 读取字符串.
        /// </summary>
        public static FieldItem<string> ReadString(this BinaryReader reader, StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)
        {
            // Encoding.Default depends on the platform, so the same bytes can decode differently
            // on different machines. Pass an explicit encoding when that matters.
            return reader.ReadString(Encoding.Default, node, length, fieldName, fieldDescription, fieldDetail, parentId);
        }

        /// <summary>
        /// 读取字符串.
        /// </summary>
        public static FieldItem<string> ReadString(this BinaryReader reader, Encoding encoding, StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)
        {
            // The position is captured before reading, so the field points at the first byte of
            // the string.
            var position = reader.GetPosition();

            var bytes = reader.ReadBytes(length);
            // Every NUL character is removed, not only trailing ones. A fixed 8-byte field holding
            // "AB" followed by six zero bytes becomes "AB", and a NUL in the middle also
            // disappears.
            var returnValue = encoding.GetString(bytes).Replace("\0", string.Empty);

            FieldItem<string> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                returnFieldItem = new FieldItem<string>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);

                node.Fields.Add(returnFieldItem);
            }
            else
            {
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue);
            }

            return returnFieldItem;
        }

        /// <summary>
        /// 读取UTF16编码的字符串.
        /// </summary>
        public static FieldItem<string> ReadUnicode(this BinaryReader reader, StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)
        {
            var position = reader.GetPosition();

            // The length is counted in UTF-16 code units, so twice as many bytes are consumed. NUL
            // characters are kept, unlike in ReadString.
            var bytes = reader.ReadBytes(length * 2);
            var returnValue = Encoding.Unicode.GetString(bytes);

            FieldItem<string> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                returnFieldItem = new FieldItem<string>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);
                node.Fields.Add(returnFieldItem);

                // For a single-character field, a second unnamed-description field is added with
                // the same name and position. It exposes the character's UTF-16 code unit as a
                // ushort.
                if (returnValue.Length == 1)
                {
                    node.Fields.Add(new FieldItem<ushort>("", fieldName, returnValue[0], position, null, null));
                }
            }
            else
            {
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue);
            }
            
            return returnFieldItem;
        }

        /// <summary>
        /// 读取字节.
        /// </summary>
        public static FieldItem<byte> ReadByte(this BinaryReader reader, StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)     
        {
            var position = reader.GetPosition();

            var returnValue = reader.ReadByte();

            FieldItem<byte> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                returnFieldItem = new FieldItem<byte>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);

                node.Fields.Add(returnFieldItem);
            }
            else
            {
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue.ToString());
            }

            return returnFieldItem;
        }

        /// <summary>
        /// 读取16位整数.
        /// </summary>
        public static FieldItem<short> ReadInt16(this BinaryReader reader, StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null, bool createField = false)
        {
            // All scalar readers share the same contract. In tree mode the FieldItem is always
            // returned. In database mode it is returned only when createField is true; otherwise
            // the result is null even though the value was read.
            var position = reader.GetPosition();

            FieldItem<short> returnFieldItem = null;
            var returnValue = reader.ReadInt16();

            if (string.IsNullOrEmpty(parentId))
            {
                returnFieldItem = new FieldItem<short>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);
                node.Fields.Add(returnFieldItem);
            }
            else
            {
                // Callers set createField when they still need the value in database mode, for
                // example a count that drives a loop.
                if (createField)
                {
                    returnFieldItem = new FieldItem<short>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);
                }
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue.ToString());
            }

            return returnFieldItem;
        }

        /// <summary>
        /// 读取32位整数.
        /// </summary>
        public static FieldItem<int> ReadInt32(this BinaryReader reader, StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null, bool createField = false)
        {
            var position = reader.GetPosition();

            var returnValue = reader.ReadInt32();

            FieldItem<int> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                returnFieldItem = new FieldItem<int>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);

                node.Fields.Add(returnFieldItem);
            }
            else
            {
                if (createField)
                {
                    returnFieldItem = new FieldItem<int>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);
                } 
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue.ToString());
            }

            return returnFieldItem;
        }

        public static FieldItem<ushort> ReadUInt16(this BinaryReader reader, StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null, bool createField = false)
        {
            var position = reader.GetPosition();

            var returnValue = reader.ReadUInt16();

            FieldItem<ushort> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                returnFieldItem = new FieldItem<ushort>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);

                node.Fields.Add(returnFieldItem);
            }
            else
            {
                if (createField)
                {
                    returnFieldItem = new FieldItem<ushort>(fieldDescription, fieldName, returnValue, position, null, fieldDetail);
                }
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue.ToString());
            }

            return returnFieldItem;
        }

        /// <summary>
        /// 读取无符号32位整数.
        /// </summary>
        public static FieldItem<uint> ReadUInt32(this BinaryReader reader, StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string fieldTypeName = null, string parentId = null, bool createField = false, bool hasChildren = false)
        {
            var position = reader.GetPosition();

            var returnValue = reader.ReadUInt32();

            FieldItem<uint> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                // fieldTypeName is passed only by this reader; the other scalar readers leave the
                // type name null.
                returnFieldItem = new FieldItem<uint>(fieldDescription, fieldName, returnValue, position, fieldTypeName, fieldDetail);

                node.Fields.Add(returnFieldItem);
            }
            else
            {
                if (createField)
                {
                    returnFieldItem = new FieldItem<uint>(fieldDescription, fieldName, returnValue, position, fieldTypeName, fieldDetail);
                }
                // With hasChildren set, the description is sent as a fourth argument.
                // ReadRelativeData and ReadAbsoluteData use this for offset fields that lead to
                // child data.
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, returnValue.ToString(), hasChildren ? fieldDescription : null);
            }

            return returnFieldItem;
        }

        /// <summary>
        /// 读取无符号32位整数数组.
        /// </summary>
        public static IEnumerable<FieldItem<uint>> ReadUInt32Array(this BinaryReader reader, StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null, bool createField = false)
        {
            // With createField in database mode, the list is filled without touching node. That
            // lets LibFrm index ids[i] in either mode.
            var returnFieldItems = new List<FieldItem<uint>>();
            for (var i = 0; i < length; i++)
            {
                var position = reader.GetPosition();
                var returnValue = reader.ReadUInt32();

                if (string.IsNullOrEmpty(parentId))
                {
                    var field = new FieldItem<uint>(
                         string.Format("{0}[{1}]", fieldDescription, i),
                         string.Format("{0}[{1}]", fieldName, i),
                         returnValue,
                         position,
                         GetTypeName(typeof(uint[])),
                         fieldDetail);

                    node.Fields.Add(field);
                    returnFieldItems.Add(field);
                }
                else
                {
                    // Without createField in database mode, the returned list stays empty, and
                    // indexing into it would throw.
                    if (createField)
                    {
                        var field = new FieldItem<uint>(
                         string.Format("{0}[{1}]", fieldDescription, i),
                         string.Format("{0}[{1}]", fieldName, i),
                         returnValue,
                         position,
                         GetTypeName(typeof(uint[])),
                         fieldDetail);
                        returnFieldItems.Add(field);
                    }
                    Spy.Common.DAL.DALUtil.BatchInsert(parentId, string.Format("{0}[{1}]", fieldName, i), returnValue.ToString());
                }
            }

            return returnFieldItems;
        }

        /// <summary>
        /// 读取16位整数数组.
        /// </summary>
        public static IEnumerable<FieldItem<ushort>> ReadUInt16Array(this BinaryReader reader, StructNode node, int length, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)
        {
            // Unlike ReadUInt32Array, there is no createField option, so database-mode callers
            // always get an empty sequence.
            var returnFieldItems = new List<FieldItem<ushort>>();
            for (var i = 0; i < length; i++)
            {
                var position = reader.GetPosition();
                var returnValue = reader.ReadUInt16();

                if (string.IsNullOrEmpty(parentId))
                {
                    var field = new FieldItem<ushort>(
                   string.Format("{0}[{1}]", fieldDescription, i),
                   string.Format("{0}[{1}]", fieldName, i),
                   returnValue,
                   position,
                   GetTypeName(typeof(ushort[])),
                   fieldDetail);
                    node.Fields.Add(field);
                    returnFieldItems.Add(field);
                }
                else
                {
                    Spy.Common.DAL.DALUtil.BatchInsert(parentId, string.Format("{0}[{1}]", fieldName, i), returnValue.ToString());
                }
            }

            return returnFieldItems;
        }

        /// <summary>
        /// 读取GUID类型数据.
        /// </summary>
        public static FieldItem<Guid> ReadGuid(this BinaryReader reader, StructNode node, string fieldName, string fieldDescription, string fieldDetail = null, string parentId = null)
        {
            var position = reader.GetPosition();

            // 64 bytes are always consumed, which keeps the stream aligned for the next field.
            // Only the first 32 bytes are used.
            var bytes = reader.ReadBytes(64);
            var guidBytes = new byte[32];
            // The 32 bytes are treated as ASCII text containing the GUID's 32 hex digits, not as
            // the 16 binary GUID bytes.
            Array.Copy(bytes, 0, guidBytes, 0, 32);

            FieldItem<Guid> returnFieldItem = null;
            if (string.IsNullOrEmpty(parentId))
            {
                // The Guid(string) constructor throws FormatException if the text is not a valid
                // GUID format. This happens only in tree mode, because database mode stores the
                // raw text unparsed.
                returnFieldItem = new FieldItem<Guid>(fieldDescription, fieldName, new Guid(Encoding.ASCII.GetString(guidBytes)), position, null, fieldDetail);

                node.Fields.Add(returnFieldItem);
            }
            else
            {
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, Encoding.ASCII.GetString(guidBytes));
            }


            return returnFieldItem;
        }

        /// <summary>
        /// 读取带引用的数据并继续递归读取，指定读取节点位置.
        /// </summary>
        public static StructNode ReadBaseData(this BinaryReader reader, StructNode parentNode, GenerateContext context, Func<IStructBase> referenceAction, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null, string parentId = null, int currentId = 0)
        {
            // A null parentNode is tolerated only while DALUtil.IsCompare is set.
            if (!Spy.Common.DAL.DALUtil.IsCompare && parentNode == null)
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


            // The factory runs before any bytes are read. The new object then reads inline from
            // the current stream position, so the stream ends up just past the embedded structure.
            var referObject = referenceAction();

            StructNode referenceNode = null;

            // In tree mode a child node is created, linked from the field through RelationNode,
            // and added to both Fields and Children of the parent.
            if (string.IsNullOrEmpty(parentId))
            {
                referenceNode = new StructNode(icon, fieldDescription, null, StructNodeType.None);
                var position = reader.GetPosition();

                var field = new FieldItem<IStructBase>(fieldDescription, fieldName, referObject, position, fieldTypeName, fieldDetail)
                {
                    RelationNode = referenceNode
                };

                parentNode.Fields.Add(field);
                parentNode.Children.Add(referenceNode);
            }
            else
            {
                // In database mode a row with an empty value and the description marks the
                // container. referenceNode stays null and is passed on to the child as null.
                Spy.Common.DAL.DALUtil.BatchInsert(parentId, fieldName, string.Empty, fieldDescription);
            }

            // The child receives a parentId derived from parentId and currentId. Callers give each
            // sibling a distinct currentId so their rows get distinct parent keys.
            referObject.GenerateStructNode(reader, referenceNode, context, Spy.Common.Util.CommonUtil.GenerateNewParentId(parentId, currentId, "{0}.{1}"));

            return referenceNode;
        }

        /// <summary>
        /// 读取间接指向的数据，指定读取节点位置.
        /// </summary>
        public static StructNode ReadRelativeData(this BinaryReader reader, long startPosition, StructNode parentNode, GenerateContext context, Func<IStructBase> referenceAction, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null, string parentId = null, int currentId = 0)
        {
            // The factory is called only inside the action. So no object is created when the
            // offset is zero or the target is already being read. currentId is captured by the
            // lambda because the Action overload has no such parameter.
            return ReadRelativeData(reader, startPosition, parentNode, context, t => referenceAction().GenerateStructNode(reader, t, context, Spy.Common.Util.CommonUtil.GenerateNewParentId(parentId, currentId, "{0}.{1}")), fieldName, fieldDescription, fieldTypeName, fieldDetail, icon, parentId);
        }

        /// <summary>
        /// 读取相对偏移的数据(指定引用类型).
        /// </summary>
        public static StructNode ReadRelativeData<T>(this BinaryReader reader, long startPosition, StructNode parentNode, GenerateContext context, Func<T> referenceAction, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null, string parentId = null, int currentId = 0) where T : IStructBase
        {
            // Adapts a strongly typed factory to the IStructBase overload and forwards currentId
            // unchanged.
            return ReadRelativeData(reader, startPosition, parentNode, context, () => (IStructBase)referenceAction(), fieldName, fieldDescription, fieldTypeName, fieldDetail, icon, parentId, currentId);
        }

        /// <summary>
        /// 读取间接指向的数据，指定读取节点位置.
        /// </summary>
        public static StructNode ReadRelativeData(this BinaryReader reader, long startPosition, StructNode parentNode, GenerateContext context, Action<StructNode> action, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null, string parentId = null)
        {
            if (!Spy.Common.DAL.DALUtil.IsCompare && parentNode == null)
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

            // The 4-byte offset is read with createField true, so offsetField is non-null in both
            // modes. hasChildren is also true, so the database row carries the description.
            var offsetField = reader.ReadUInt32(parentNode, fieldName, fieldDescription, fieldDetail, fieldTypeName, parentId, true, true);
            StructNode returnNode = null;
            // A zero offset means there is no target. Only the 4 offset bytes have been consumed
            // and no child node is created.
            if (offsetField.Value == 0)
            {
                return null;
            }

            // This is the position just after the offset field. It is saved so the caller's
            // sequential reading resumes there, however far the target data reaches.
            var nowPosition = reader.BaseStream.Position;
            // The offset is relative to startPosition, usually the start of the containing
            // structure. For example, a start of 0x100 and an offset of 0x20 give a target of
            // 0x120.
            var targetPosition = startPosition + offsetField.Value;
            reader.BaseStream.Position = targetPosition;

            if (string.IsNullOrEmpty(parentId))
            {
                returnNode = new StructNode(icon, fieldDescription, null, StructNodeType.None);
                offsetField.RelationNode = returnNode;

                // The child node is added even when the target is skipped as a cycle, so in that
                // case it stays empty.
                parentNode.Children.Add(returnNode);
            }

            // If targetPosition is already on the current recursion path, the action is skipped.
            // This breaks offset loops that would otherwise recurse without end.
            if (EnterPosition(targetPosition))
            {
                // Exceptions thrown by the action are caught and discarded here. The position is
                // still removed and the stream is still restored, so reading of the parent carries
                // on.
                try
                {
                    action(returnNode);
                }
                catch { }
                finally
                {
                    activePositions.Remove(targetPosition);
                }
            }

            // The seek back happens whether or not the action ran.
            reader.BaseStream.Position = nowPosition;

            return returnNode;
        }

        /// <summary>
        /// 读取间接指向的数据，指定读取节点位置.
        /// </summary>
        public static StructNode ReadAbsoluteData(this BinaryReader reader, long startPosition, int index, StructNode parentNode, GenerateContext context, IStructBase reference, string fieldName, string fieldDescription, string fieldTypeName, string fieldDetail = null, Uri icon = null, string parentId = null)
        {
            if (!Spy.Common.DAL.DALUtil.IsCompare && parentNode == null)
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

            // The offset table is indexed directly: the entry for index is 4 bytes per slot from
            // startPosition. For example, a start of 0x40 and index 3 read the uint at 0x4C.
            reader.BaseStream.Position = startPosition + (index * 4);
            var offsetField = reader.ReadUInt32(parentNode, fieldName, fieldDescription, null, fieldTypeName, parentId, true, true);
            // The value read here is an absolute stream position, not relative to startPosition.
            // Zero is not special-cased and is followed like any other value.
            var targetPosition = (long)offsetField.Value;
            reader.BaseStream.Position = targetPosition;

            StructNode returnNode = null;
            if (string.IsNullOrEmpty(parentId))
            {
                returnNode = new StructNode(icon, fieldDescription, null, StructNodeType.None);
                offsetField.RelationNode = returnNode;

                parentNode.Children.Add(returnNode);
            }

            if (EnterPosition(targetPosition))
            {
                try
                {
                    // Here index serves as the sibling number for the child's parentId.
                    reference.GenerateStructNode(reader, returnNode, context, Spy.Common.Util.CommonUtil.GenerateNewParentId(parentId, index, "{0}.{1}"));
                }
                finally
                {
                    activePositions.Remove(targetPosition);
                }
            }

            // The stream is not restored, so it is left wherever the reference stopped reading.
            return returnNode;
        }

        /// <summary>
        /// 获取读取器当前位置.
        /// </summary>
        public static int GetPosition(this BinaryReader reader)
        {
            // The checked cast throws OverflowException for positions beyond int.MaxValue, so
            // field positions are limited to about 2 GB.
            return checked((int)reader.BaseStream.Position);
        }

        /// <summary>
        /// 读取器是否到流结尾.
        /// </summary>
        public static bool IsEnd(this BinaryReader reader)
        {
            // Returns true only when the position equals the length exactly; a position past the
            // end returns false.
            return reader.BaseStream.Position == reader.BaseStream.Length;
        }
    }
}
