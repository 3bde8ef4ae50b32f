/*
 * Writes a flag and a reference to _logic, then writes _flshTm, _pen and _brh inline.
 * WriteReferences is called after all fields.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class WordLedItm : StructBase
    {
        public uint _flag;
        public CondLogic _logic;
        public uint _flshTm;
        /// <summary>
        /// No constructor creates _pen or _brh here, unlike the pen in VernierInf.
        /// </summary>
        public TPen _pen;
        public TBrush _brh;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            RelativeReferenceWriter referenceWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            referenceWriter.AddReference(_logic, context);
            writer.Write(_flshTm);
            writer.Write(_pen, context);
            writer.Write(_brh, context);
            referenceWriter.WriteReferences();
        }
    }
}
