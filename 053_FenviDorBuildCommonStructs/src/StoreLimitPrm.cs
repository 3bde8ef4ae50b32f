/*
 * Serializes the trend save setting as a single 4-byte uint flag after what base.Write emits.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// トレンド保存設定情報の構造
    /// </summary>

    [Serializable]
    public partial class StoreLimitPrm : StructBase
    {
        public uint _flag;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            writer.Write(_flag);
        }	
    }
}
