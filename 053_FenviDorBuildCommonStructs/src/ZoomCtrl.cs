/*
 * Writes a flag and a reference to the _zoomVal Var. The reference writer is anchored at
 * StartWritePosition, and WriteReferences is called after the fields.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 缩放控制。
    /// </summary>
    [Serializable]
    public partial class ZoomCtrl : StructBase
    {
        public uint _flag;
        public Var _zoomVal;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            referenceWriter.AddReference(_zoomVal, context);

            referenceWriter.WriteReferences();
        }
    }
}
