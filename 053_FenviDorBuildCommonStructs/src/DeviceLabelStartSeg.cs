/*
 * Writes a device-label segment: a version word, an item count, each record in _items, then the
 * characters of every item name back to back. Write simply hands off to WriteCore. WriteCore
 * rejects a null writer or context. It does not call base.Write, and it anchors its
 * relative-reference writer at the stream position found on entry.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public class DeviceLabelStartSeg : StructBase
    {
        public uint _version;                    //版本   升级时区分
        public uint _itemsCount;                //外部变量的数量（外部变量不一定要读写，对应地址可能会有空的）
        public PlcDrvItemInfo[] _items;        //一条信息：寄存器类型，偏移地址，变量名称对应的偏移，变量名称偏移对应的字符串长度，变量名。（不同的变量信息被放在了文件中不同的部分）
        public char[][] _itemNames;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            WriteCore(writer, context);
        }

        private void WriteCore(BinaryWriter writer, WriteContext context)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if( context == null)
            {
                throw new ArgumentNullException("context");
            }

            //写文件头 版本、标签数量、标签具体信息
            long startWritePosition = writer.BaseStream.Position; //当前DeviceLabelSegment的起始位置
            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, startWritePosition);
            writer.Write(_version);
            writer.Write(_itemsCount);
            // Every element of _items is written whatever _itemsCount holds, and a null _items
            // throws here.
            foreach (PlcDrvItemInfo item in _items)
            {
                writer.Write(item, context);
            }

            // Names get no length prefix or terminator, only the first _itemsCount rows are
            // written, and _itemNames needs at least that many; with a count of 2 and names "ab"
            // and "c", three chars follow the item records.
            for (int i = 0; i < _itemsCount; i++)
            {
                for (int j = 0; j < _itemNames[i].Length; j++)
                {
                    //写所有变量的名称
                    writer.Write(_itemNames[i][j]);
                }
            }
            refWriter.WriteReferences();

        }
    }
}
