/*
 * Writes a flag and two offset slots, one for the time format and one for the title table, and
 * appends each present target in that order.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 记录CSV文件参数数据
    /// </summary>
    [Serializable]
    public partial class CsvFileSet : StructBase {

        public uint _flag;
        public TimeFmt _time;
        public CsvFileOffsTab _title;

        public CsvFileSet() {
            // Because _time is created here, its slot is non-zero unless a caller sets it to null.
            _time = new TimeFmt();
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context) {
            base.Write(writer, context);

            var refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            refWriter.AddReference(_time, context);
            refWriter.AddReference(_title, context);
            refWriter.WriteReferences();
            
            
        }
    }
}
