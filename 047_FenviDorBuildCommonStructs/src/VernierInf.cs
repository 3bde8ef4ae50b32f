using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 游标设置
    /// </summary>
    class VernierInf : StructBase
    {
        //_flag 4  结构体标志
        public UInt32 _flag;
        //_dspCtrl 32 显示/隐藏
        public Var _dspCtrl;
        //_output 32 数据区
        public Var _output;
        //_pen 8 游标颜色
        public TPen _pen;


        public VernierInf()
        {
            _pen = new TPen();
        }

        /// <summary>
        /// Field order must follow the binary layout: flag, two relative Var references, then the
        /// inline TPen.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            node.Description = "游标设置";
            //_flag 4  结构体标志
            reader.ReadUInt32(node, "_flag", "_flag", "");
            //_dspCtrl 32 显示/隐藏
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_dspCtrl", "显示/隐藏", "->Var", "显示/隐藏");
            //_output 32 数据区
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_output", "数据区", "->Var", "数据区");
            //_pen 8 游标颜色
            reader.ReadBaseData(node, context, () =>
            {
                return new TPen();
            }, "_pen", "游标颜色", "->TPen");
        }
    }
}
