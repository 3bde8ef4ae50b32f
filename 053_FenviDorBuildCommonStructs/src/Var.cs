/*
 * Writes a variable as a flag followed by its value array.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 变量
    /// </summary>
    [Serializable]
    public partial class Var : StructBase
    {
        public uint _flag;
        public uint[] _val;

        public override void Write(BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);
            writer.Write(_flag);
            // The flag has already been written when this throws, so a failed Write leaves partial
            // output.
            if (_val == null)
            {
                throw new InvalidOperationException("地址的_val不能为null。");
            }
            writer.Write(_val);
        }
    }
}
