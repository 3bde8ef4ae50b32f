/*
 * Writes a key-map table after base.Write: the flag and the count _n, followed by _n pairs of
 * ints. WriteReferences is called even though no reference is registered.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class KeyMapTab : StructBase
    {
        public uint _flag { get; set; }
        public int _n { get; set; }
        public int[,] _keys { get; set; }

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            RelativeReferenceWriter refWriter = new RelativeReferenceWriter(writer, StartWritePosition);
            writer.Write(_flag);
            writer.Write(_n);
            // Only the first _n rows go out, two ints each; with _n = 3 that is 6 ints, or 24
            // bytes, so _keys needs at least _n rows and 2 columns.
            for (int i = 0; i < _n; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    writer.Write(_keys[i, j]);
                }
            }
            refWriter.WriteReferences();
        }
    }
}
