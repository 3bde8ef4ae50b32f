/*
 * Writes two 16-bit values, flag then id, as a fixed four-byte record with no references.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 音频文件信息
    /// </summary>
    [Serializable]
    public partial class AudioInf : StructBase {

        public ushort _flag;  
        public ushort _id;    

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            writer.Write(_flag);
            writer.Write(_id);
        }
    }
}
