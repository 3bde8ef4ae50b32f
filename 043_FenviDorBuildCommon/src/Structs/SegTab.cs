/*
 * SegTab reads the section table. It makes twelve ReadAbsoluteData calls, all sharing
 * StartReadPosition and using slot indexes 0–11, for the system, language, PLC, event, sampling,
 * plan, user-level, user-permission, comm, remote, library and window sections. It stores the comm
 * and remote nodes on the shared GenerateContext. When a compare mode is on, it hangs the window
 * section under a fixed parent id. ShareStringTab reads two UInt32 arrays as relative children,
 * and each element is placed under an id generated from parentId.
 */
using FenviDor.Spy.Common.DAL;
using FenviDor.Spy.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 节区表
    /// </summary>
    public partial class SegTab : StructBase
    {
        
       
       
       
      
       
      
       
       
      
       

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                // Nested calls capture the table start here. Every absolute read below takes it
                // together with its slot index.
                StartReadPosition = reader.BaseStream.Position;
            }
            // The slot index is the second argument. Changing an index makes that section read a
            // different slot, even though its name and type stay the same.
            reader.ReadAbsoluteData(StartReadPosition, 0, node, context, new SysSeg(), nameof(_sys), "系统信息段", "->SysSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 1, node, context, new LangSeg(), nameof(_lang), "语种设置段", "->LangSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 2, node, context, new PlcCtrSeg(), nameof(_plc), "PLC控制段", "->PlcCtrSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 3, node, context, new EvtSeg(), nameof(_evt), "事件登录段", "->EvtSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 4, node, context, new SmpSeg(), nameof(_smp), "数据采样段", "->SmpSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 5, node, context, new PlanSeg(), nameof(_plan), "任务计划段", "->PlanSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 6, node, context, new UserGrdSeg(), nameof(_grd), "用户等级段", "->UserGrdSeg", null, null, parentId);
            reader.ReadAbsoluteData(StartReadPosition, 7, node, context, new UserAuthSeg(), nameof(_auth), "用户权限段", "->UserAuthSeg", null, null, parentId);
            // The returned comm and remote-connection nodes are stored on context before the
            // library and window sections are read, so those later reads can already reach them.
            context.ComNode = reader.ReadAbsoluteData(StartReadPosition, 8, node, context, new ComSeg(), nameof(_com), "通讯参数段", "->ComSeg", null, null, parentId);
            context.AddressNode = reader.ReadAbsoluteData(StartReadPosition, 9, node, context, new RemoteSeg(), nameof(_rmt), "远程连接段", "->RemoteSeg", null, null, parentId);

            reader.ReadAbsoluteData(StartReadPosition, 10, node, context, new LibSeg(), nameof(_lib), "库段", "->LibSeg", null, null, parentId);

            // Only the window section, the last read, sees the replaced "r.0" parent id. All
            // earlier sections keep the caller's parentId.
            if (DALUtil.IsMode3Compare)
            {
                parentId = "r.0";
            }
           reader.ReadAbsoluteData(StartReadPosition, 11, node, context, new WndSeg(), nameof(_wnd), "窗口段", "->WndSeg", null, null, parentId);
        }



    }


    /// <summary>
    /// 共享字符串表
    /// </summary>
    public partial class ShareStringTab : StructBase
    {
        /// <summary>
        /// 共享组合key
        /// </summary>

        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // The lambdas increment currentId, so _stringId gets child id 0 and _stringArrayId
            // gets 1, but only if the callbacks run in this order.
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }
            reader.ReadRelativeData(StartReadPosition, node, context, (t) =>
            {
                var idParentId = CommonUtil.GenerateNewParentId(parentId, currentId++);
                // The element count comes from the current length of _stringId, not from the
                // stream. The array must already be sized when the callback runs, and a null array
                // would throw.
                for (int i = 0; i < _stringId.Length; i++)
                {
                    reader.ReadUInt32(t, $"_stringId[{i}]", "字符串表", null, null, idParentId, false);
                }
            }, nameof(_stringId), "字符串表id", "->UInt32[]", "字符串表id", null, parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, (t) =>
            {
                var idParentId = CommonUtil.GenerateNewParentId(parentId, currentId++);
                // The same applies here: the count comes from _stringArrayId.Length, and each
                // element is read as a UInt32 under its own generated parent id.
                for (int i = 0; i < _stringArrayId.Length; i++)
                {
                    reader.ReadUInt32(t, $"_stringArrayId[{i}]", "离散ID表", null, null, idParentId, false);
                }
            }, nameof(_stringArrayId), "离散ID表", "->UInt32[]", "离散ID表", null, parentId);

        }
    }
}
