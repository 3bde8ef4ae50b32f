/*
 * Holds and reads one macro's parameters: a flag, a GUID, a 64-byte name field, and a variable
 * address table read through ReadRelativeData.
 */
using System;
using System.IO;
using System.Text;
using Torvoto.Serializer;
namespace FenviDor.Build.Common.Structs 
{ 
    [StructConvert] 
    internal class MacPrm : StructBase 
    { 
        public MacPrm()
        {
            // Registers is set only here, since its setter is private, so it is not null after
            // construction.
            Registers = new VarLibFrm();
        }
        #region 属性(字段)
        public uint Flag { get; set; }
    
        public Guid Id { get; set; }

        private const int UIDSize = 64;
        private const int FileNameSize = 64;
        private string _fileName;
        public string FileName
        {
            get => _fileName;
            set
            {
                // The limit counts bytes under Encoding.Default, not characters, so a multi-byte
                // character counts more than once; 64 bytes passes, while 65 throws before
                // _fileName changes. A null value throws from GetBytes.
                var length = Encoding.Default.GetBytes(value).Length;
                if (length > FileNameSize)
                {
                    throw new ArgumentException("宏文件名长度不能大于" + FileNameSize);
                }

                _fileName = value;
            }
        }

        /// <summary>
        /// 地址表
        /// </summary>
        public VarLibFrm Registers
        {
            get; 
            private set;
        }
        #endregion 
        
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadUInt32(node, "_flag", "_flag");
            reader.ReadGuid(node, "_uid", "宏指令UID");
            reader.ReadString(node, UIDSize, "_name", "宏指令文件名");
            
            // IStructBase 一定要创建新实例
            reader.ReadRelativeData(StartReadPosition, node, context, () => new VarLibFrm(), "_regs", "地址列表", "->VarLibFrm");
        }
    }
} 
