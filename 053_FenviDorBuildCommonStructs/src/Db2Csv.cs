/*
 * Writes a flag, five slots for the export values, the 32-bit _pswdLen, and a final slot whose
 * target is the characters of _pswdStr.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class Db2Csv : StructBase {

        public uint  _flag;
        public Var _trig;
        public Var _target;
        public Var _subDir;
        public Var _csvName;
        public Var  _percent;
        public uint _pswdLen;
        public string _pswdStr;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_trig, context);
            refWriter.AddReference(_target, context);
            refWriter.AddReference(_subDir, context);
            refWriter.AddReference(_csvName, context);
            refWriter.AddReference(_percent, context);
            writer.Write(_pswdLen);
            // Each char goes through BinaryWriter.Write(char), so the bytes per char depend on the
            // writer's encoding. This action is always recorded, so _pswdStr must be non-null when
            // WriteReferences runs.
            refWriter.AddReference(() => {
                var charBuf = _pswdStr;
                for (int i = 0; i < charBuf.Length; i++) {
                    var dwTmp = charBuf[i];
                    writer.Write(dwTmp);
                }
            });
            refWriter.WriteReferences();
        }
    }
}
