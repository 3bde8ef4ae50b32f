using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 事件计数器
    /// </summary>
    class EvtCnt : StructBase
    {
        //_exFmt	4	打印格式
        public UInt32 _flag;
        //_nowItms	32	当前事件数
        public Var _nowItms;
        //_totalItms	32	累计事件数
        public Var _totalItms;
        //_clear	32	清除累计事件数
        public Var _clear;
        //	32	通信屏蔽//120111
        public Var _disableCom;


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // _exFmt	1ECC	4	打印格式
            reader.ReadUInt32(node, "_exFmt", "打印格式");

            //_nowItms	1ED0	32	当前事件数
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_nowItms", "当前事件数", "->Var", "当前事件数");
            //_totalItms	1F00	32 	累计事件数
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_totalItms", "累计事件数", "->Var", "累计事件数");
            //_clear	1F30	32	清除累计事件数
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_clear", "清除累计事件数", "->Var", "清除累计事件数");

            //_disableCom	22E	32	通信屏蔽//120111
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Var();
            }, "_disableCom", "通信屏蔽", "->Var", "通信屏蔽//120111");
        }
    }
}
