/*
 * Decodes an audio record: a flag word, a data length, then the audio bytes. Bit0 of the flag
 * selects where the bytes come from. AudPrmLibFrm plugs AudPrm into the generic LibFrm library
 * reader with its type label, a per-id description and a factory.
 */
using System;
using System.IO;
using FenviDor.Build.Common;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class AudPrm : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            FieldItem<uint> flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用外部文件)\r\n", null, parentId, true);
            FieldItem<uint> lenData = reader.ReadUInt32(node, "_len", "数据长度(字节数)", null, null, parentId, true);
            // With bit0 set, the data sits at an offset from the record start. Example: a start of
            // 100 and a stored offset of 40 read lenData bytes as a string at 140.
            if ((flag.Value & 0x01) == 0x01)
            {
                // Saves the position before the offset field is read; the stream is returned to
                // exactly this point after the string is read.
                long endPosition = reader.BaseStream.Position;
                reader.BaseStream.Position = StartReadPosition + reader.ReadUInt32();
                // Convert.ToInt32 throws OverflowException for a length above int.MaxValue.
                reader.ReadString(node, System.Convert.ToInt32(lenData.Value), "_data", "_data", null, parentId);
                reader.BaseStream.Position = endPosition;
            }
            else
            {
                StructNode refNode = reader.ReadRelativeData(StartReadPosition, node, context,
                                                             t =>
                                                             reader.ReadBytes(t, System.Convert.ToInt32(lenData.Value),
                                                                              "_data", "_data", null,
                                                                              CommonUtil.GenerateNewParentId(parentId,
                                                                                                             0,
                                                                                                             "{0}.{1}")),
                                                             "_data", "音频数据", "->Byte[]", null, null, parentId);
                // Only a top-level read marks the referenced node as binary data.
                if (string.IsNullOrEmpty(parentId))
                {
                    refNode.NodeType = StructNodeType.BinaryData;
                }
            }
        }
    }

    public partial class AudPrmLibFrm : LibFrm<AudPrm>
    {
        protected override string GetTypeName()
        {
            return "->AudPrm";
        }

        /// <summary>
        /// The id is ignored; every entry starts as an empty AudPrm filled later by
        /// GenerateStructNode.
        /// </summary>
        protected override AudPrm CreateObject(uint id)
        {
            return new AudPrm();
        }

        protected override string GetDescription(uint id)
        {
            // The id is appended after an underscore, so id 3 ends in _3.
            return "声音_" + id;
        }
    }
}
