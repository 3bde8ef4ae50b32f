/*
 * Decodes a picture entry: a flag, a type mark of MarkSize ASCII bytes, a data length, the picture
 * data and a transparent colour. Bit 0 of the flag decides whether the data is an external file
 * name, read as a string, or image bytes, read as binary. On the file-name path the stream
 * position is restored so that _tc follows the data offset.
 */
using System;
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    partial class PicPrm : StructBase
    {



        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description =
                "【注1】当使用外部文件时，图片数据为文件名（文件路径通过命令行传给GUI），这时的_len表示文件名长度（包含结束符’\\0’）。" +
                "否则指向图片数据（若是BMP、GIF、JPG等标准格式的图片，则图片数据直接用图片文件内容）。\r\n" +
                "【注2】图片类型支持BMP、GIF、JPG等，对应的类型标签为”BM”、”GIF”、”JPG”。\r\n";

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(使用外部文件)\r\n//bit1(使用指定颜色透明)");
            reader.ReadString(Encoding.ASCII, node, MarkSize, "_mark", "图片类型标签");
            var lenData = reader.ReadUInt32(node, "_len", "数据长度(字节数)", null);

            // External-file case: the data is a file name whose length _len includes the
            // terminating '\0', so it is read as a string instead of bytes.
            if ((flagItem.Value & 0x1) == 0x1)
            {
                // Reads the 32-bit data offset, which is measured from StartReadPosition.
                var _data = new FieldItem<uint>("_data", "图片数据", reader.ReadUInt32(),
                                                reader.GetPosition(), "->Byte[]", "->Byte[]");

                // Remembers where the inline fields continue before jumping to the file name.
                var current = reader.BaseStream.Position;

                reader.BaseStream.Position = StartReadPosition + _data.Value;
                reader.ReadString(node, Convert.ToInt32(lenData.Value), "_data", "_data");

                // Restoring the position lets the _tc read below take the word right after the
                // offset; without it, _tc would be read from past the file name.
                reader.BaseStream.Position = current;
            }
            else
            {
                // Embedded case: exactly _len bytes are read and marked as binary data; for BMP,
                // GIF or JPG these bytes are the image file contents.
                var data = reader.ReadRelativeData(StartReadPosition, node, context,
                                                   t =>
                                                   reader.ReadBytes(t, Convert.ToInt32(lenData.Value),
                                                                    "_data", "_data"), "_data", "图片数据", "->Byte[]");
                data.NodeType = StructNodeType.BinaryData;
            }

            reader.ReadUInt32(node, "_tc", "指定透明色", null, null);
        }
    }
}
