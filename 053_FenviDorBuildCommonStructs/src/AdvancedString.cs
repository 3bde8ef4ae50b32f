/*
 * Serializes a variable-string record: two 32-bit values inline, then a 4-byte slot whose offset,
 * measured from the record's start, leads to the _strVar data written right after the inline part.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 变量字符串样式
    /// </summary>
    [Serializable]
    public partial class AdvancedString : StructBase {

        public uint  _flag;
        public uint  _strNo;
        public TVarStr _strVar;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context){
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_strNo);
            refWriter.AddReference(_strVar, context);
            refWriter.WriteReferences();
        }
    }
}
