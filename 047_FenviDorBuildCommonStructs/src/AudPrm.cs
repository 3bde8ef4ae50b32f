/*
 * Reads an audio parameter record: a flag word, a payload length in bytes, then the payload, whose
 * form depends on bit0 of the flag. With bit0 set, the payload is read as a string at an offset
 * counted from StartReadPosition, and the stream position is put back afterwards. With bit0 clear,
 * the bytes are read as relative data into a child node marked as binary data.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    internal class AudPrm : StructBase
    {
        public uint _flag;

        public byte[] Data { get; set; }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            var flag = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用外部文件)\r\n");
            var lenData = reader.ReadUInt32(node, "_len", "数据长度(字节数)");

            if ((flag.Value & 1) == 1)
            {
                var filenameData = new FieldItem<uint>("_data", "音频数据", reader.ReadUInt32(),
                    reader.GetPosition(), "->Byte[]", "->Byte[]");
                // Saves the position just after the offset field, so the next read resumes there
                // once the string at the jumped-to offset has been read.
                var position = reader.BaseStream.Position;
                reader.BaseStream.Position = StartReadPosition + filenameData.Value;
                reader.ReadString(node, Convert.ToInt32(lenData.Value), "_data", "_data");
                reader.BaseStream.Position = position;
            }
            else
            {
                var dataNode = reader.ReadRelativeData(StartReadPosition, node, context,
                    t =>
                    {
                        reader.ReadBytes(t, Convert.ToInt32(lenData.Value), "_data", "_data");
                    }, "_data", "音频数据", "->Byte[]");
                dataNode.NodeType = StructNodeType.BinaryData;
            }
        }
    }
}
