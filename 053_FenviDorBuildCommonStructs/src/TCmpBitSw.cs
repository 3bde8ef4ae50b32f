/*
 * Serializes a bit switch: a relative reference to its button, the inline switch flag, then the
 * read and write variable references, in that order.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// ワード・バイトトグルスイッチ構造体
    /// </summary>
    [Serializable]
    public partial class TCmpBitSw : StructBase
    {
        public TCmpButton _button;
        public uint _swFlg;
        public Var _read;
        public Var _write;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            relativeReferences.AddReference(this._button, context);
            // The only inline field, placed between the button reference and the variable
            // references.
            writer.Write(this._swFlg);
            relativeReferences.AddReference(this._read, context);
            relativeReferences.AddReference(this._write, context);

            relativeReferences.WriteReferences();
        }	
    }
}
