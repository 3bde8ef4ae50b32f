/*
 * Serializes sound settings as two 2-byte ushorts, flag then beep count, followed by a relative
 * reference to the audio info.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class SndInf : StructBase
    {
        public ushort _flag;
        public ushort _beeps;
        public AudioInf aud;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_beeps);
            relativeReferences.AddReference(this.aud, context);
           
            relativeReferences.WriteReferences();
        }	
    }
}
