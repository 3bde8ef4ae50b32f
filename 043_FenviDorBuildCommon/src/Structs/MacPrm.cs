using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// One macro library entry: flag, UID, a fixed-size file name, then the register list at a
    /// relative offset.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [Serializable]
    public class MacPrm : StructBase
    {
        private string _fileName;
        /// <summary>
        /// 标志
        /// </summary>
        public uint Flag { get; set; } //_flag

        /// <summary>
        /// 宏指令UID
        /// </summary>
        public Guid Id { get; set; }//_uid

        /// <summary>
        /// 宏指令文件名
        /// </summary>
        public string FileName//_name
        {
            get { return this._fileName; }
            set
            {
                // The limit is measured in bytes of the system default encoding, not in
                // characters, so multi-byte names reach it sooner.
                if (Encoding.Default.GetBytes(value).Length > FileNameSize)
                    throw new ArgumentException("宏文件名长度不能大于" + FileNameSize);
                this._fileName = value;
            }
        }
        private const int UIDSize = 64;
        private const int FileNameSize = 64;

        /// <summary>
        /// 地址列表
        /// </summary>
        public VarLibFrm Registers { get; private set; }//_regs //->VarLibFrm
        public MacPrm()
        {
            this.Registers = new VarLibFrm();
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;
            
            reader.ReadUInt32(node, "_flag", "_flag", null, null,parentId);
            reader.ReadGuid(node, "_uid", "宏指令UID", null, parentId);
            // The name always takes FileNameSize (64) bytes, whatever the actual length.
            reader.ReadString(node, FileNameSize, "_name", "宏指令文件名", null, parentId);
            // This offset is relative to the start recorded above.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new VarLibFrm(), "_regs", "地址列表", "->VarLibFrm", parentId: parentId);
        }
    }
}
