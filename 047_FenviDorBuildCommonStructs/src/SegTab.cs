/*
 * Reads the segment table that leads to the file's twelve top-level segments, from system
 * information through windows. Each segment is fetched with ReadAbsoluteData, given this table's
 * start position and a slot index from 0 to 11 in field order. A new segment object is passed in
 * directly, not through a factory. The nodes returned for the communication and remote-connection
 * segments are also stored on the shared GenerateContext, as ComNode and AddressNode.
 */
using System.ComponentModel;
using System.IO;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SegTab : StructBase
    {
        public SysSeg _sys;
        public LangSeg _lang;
        public PlcCtrSeg _plc;
        public EvtSeg _evt;
        public SmpSeg _smp;
        public PlanSeg _plan;
        public UserGrdSeg _grd;
        public UserAuthSeg _auth;
        public ComSeg _com;
        public RemoteSeg _rmt;
        public LibSeg _lib;
        public WndSeg _wnd;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadAbsoluteData(StartReadPosition, 0, node, context, new SysSeg(), "_sys", "系统信息段", "->SysSeg");
            reader.ReadAbsoluteData(StartReadPosition, 1, node, context, new LangSeg(), "_lang", "语种设置段", "->LangSeg");
            reader.ReadAbsoluteData(StartReadPosition, 2, node, context, new PlcCtrSeg(), "_plc", "PLC控制段", "->PlcCtrSeg");
            reader.ReadAbsoluteData(StartReadPosition, 3, node, context, new EvtSeg(), "_evt", "事件登录段", "->EvtSeg");
            reader.ReadAbsoluteData(StartReadPosition, 4, node, context, new SmpSeg(), "_smp", "数据采样段", "->SmpSeg");
            reader.ReadAbsoluteData(StartReadPosition, 5, node, context, new PlanSeg(), "_plan", "任务计划段", "->PlanSeg");
            reader.ReadAbsoluteData(StartReadPosition, 6, node, context, new UserGrdSeg(), "_grd", "用户等级段", "->UserGrdSeg");
            reader.ReadAbsoluteData(StartReadPosition, 7, node, context, new UserAuthSeg(), "_auth", "用户权限段", "->UserAuthSeg");
            // Unlike the other slots, the node returned here is kept on the context, so any other
            // code that shares this GenerateContext can reach it.
            context.ComNode = reader.ReadAbsoluteData(StartReadPosition, 8, node, context, new ComSeg(), "_com", "通讯参数段", "->ComSeg");
            context.AddressNode = reader.ReadAbsoluteData(StartReadPosition, 9, node, context, new RemoteSeg(), "_rmt", "远程连接段", "->RemoteSeg");
            reader.ReadAbsoluteData(StartReadPosition, 10, node, context, new LibSeg(), "_lib", "库段", "->LibSeg");
            reader.ReadAbsoluteData(StartReadPosition, 11, node, context, new WndSeg(), "_wnd", "窗口段", "->WndSeg");
        }
    }
}
