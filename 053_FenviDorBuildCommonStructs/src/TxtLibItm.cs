/*
 * Writes a text library item as a flag followed by a reference to its language string offset
 * table. The reference is resolved through a reference writer started at the struct's
 * StartWritePosition.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 文字库的源数据
    /// </summary>
    [Serializable]
    public partial class TxtLibItm : StructBase
    {
        public uint _flag;
        public TLangStrOffsTab _lang;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            referenceWriter.AddReference(_lang, context);
            referenceWriter.WriteReferences();
        }
    }
}
