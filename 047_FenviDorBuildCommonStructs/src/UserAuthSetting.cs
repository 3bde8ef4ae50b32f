using System;
using System.IO;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    partial class UserAuthSetting : StructBase
    {
        //_flag	    4	  标志
        //_cmd	32

        /// <summary>
        /// Reads the flag and then one relative Var reference.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            base.GenerateStructNode(reader, node, context);

            //_flag	ACC0	4	标志
            reader.ReadUInt32(node, "_flag", "_flag", "");

            //_cmd	ACC4	32
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            },
                "_cmd", "下限", "->Var");
        }
    }
}
