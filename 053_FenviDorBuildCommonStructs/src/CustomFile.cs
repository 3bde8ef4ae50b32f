/*
 * Writes a flag, the raw _format bytes and slots for the trigger and file name. The slot targets
 * follow the inline part.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
        /// <summary>
    /// 通用文件记录参数
    /// </summary>
    [Serializable]
    public partial class CustomFile : StructBase {

        public uint _flag;
        public byte[] _format; //char[64]
        public CondTrig _trig;
        public Var _fileName;

        public CustomFile() {
            // Write emits the array's full length, so replacing it with an array of another size
            // shifts the slots. A null array throws.
            _format = new byte[64];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_format);
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_fileName, context);
            refWriter.WriteReferences();
        }
    }
}
