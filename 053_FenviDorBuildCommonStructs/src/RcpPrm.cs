/*
 * Serializes a recipe parameter record. Flag, word count and a 32-byte name are written inline,
 * then references to Vars, the item set, import and export settings and the variable table,
 * interleaved with inline counts and name keys. The Name setter enforces the 32-byte limit that
 * Write relies on. The two ten-slot Var arrays are expanded into twenty individual references.
 */
using System;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class RcpPrm : StructBase
    {
        public uint _flag;
        public uint _nWords;	
        private string _name;
        private const int NameSize = 32;		

        public string Name
        {
            get { return _name; }
            set
            {
                // The limit counts bytes in Encoding.Default, which depends on the platform. Under
                // UTF-8, a CJK character takes 3 bytes, so 10 of them (30 bytes) pass and 11 (33
                // bytes) throw. A null value makes GetBytes throw ArgumentNullException.
                if (Encoding.Default.GetBytes(value).Length > NameSize)
                {
                    throw new ArgumentException("配方名称长度不能大于" + NameSize);
                }

                _name = value;
            }
        }
        
        public Var _index;		
        public Var _clrNow;
        public Var _clrAll;
        public Var[] _oper;		
        public DataItemSet _itms { get; set; }
        public uint _nRows;
        public InputFile _import;
        public Db2Csv _export;	
        public Var _status;		
        public uint _initDataFileName; // 初始配方数据文件名
        public VarOffsTab _vars;		// 存放记录数据的32个字类型的变量
        public Var[] _oper2; // 备份的10个快捷操作按钮
        public uint _titleSeqNo; // key in tag name to external mmi to display
        public uint _titleGroupName; // key in group name to external mmi to display

        public RcpPrm()
        {
            // Both arrays need at least ten slots because Write reads indices 0 to 9 directly. A
            // shorter replacement throws IndexOutOfRangeException, and entries past index 9 are
            // never written.
            _oper = new Var[10];
            _oper2 = new Var[10];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_nWords);
            writer.Write(_name,NameSize);

            reference.AddReference(_index, context);
            reference.AddReference(_clrNow, context);
            reference.AddReference(_clrAll, context);
            // _itms is added between _clrAll and the _oper slots, not in declaration order, so
            // this call sequence, not the field list, defines the layout.
            reference.AddReference(_itms, context);
            reference.AddReference(_oper[0], context);
            reference.AddReference(_oper[1], context);
            reference.AddReference(_oper[2], context);
            reference.AddReference(_oper[3], context);
            reference.AddReference(_oper[4], context);
            reference.AddReference(_oper[5], context);
            reference.AddReference(_oper[6], context);
            reference.AddReference(_oper[7], context);
            reference.AddReference(_oper[8], context);
            reference.AddReference(_oper[9], context);
            writer.Write(_nRows);
            reference.AddReference(_import, context);
            reference.AddReference(_export, context);
            reference.AddReference(_status, context);
            writer.Write(_initDataFileName);
            reference.AddReference(_vars, context);
            reference.AddReference(_oper2[0], context);
            reference.AddReference(_oper2[1], context);
            reference.AddReference(_oper2[2], context);
            reference.AddReference(_oper2[3], context);
            reference.AddReference(_oper2[4], context);
            reference.AddReference(_oper2[5], context);
            reference.AddReference(_oper2[6], context);
            reference.AddReference(_oper2[7], context);
            reference.AddReference(_oper2[8], context);
            reference.AddReference(_oper2[9], context);
            writer.Write(_titleSeqNo);
            writer.Write(_titleGroupName);

            reference.WriteReferences();
        }
    }
}
