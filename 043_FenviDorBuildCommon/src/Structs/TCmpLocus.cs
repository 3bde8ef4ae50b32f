/*
 * Reads a TCmpLocus record: a 36-byte TCmpButton, the 4-byte _lcsFlg word, a Var readback value,
 * and then a point count that sizes the trailing list of Point entries. The count at offset 56 is
 * kept as a FieldItem and read inside the _pts callback, so it must be read before the points.
 * Child ids come from one currentId counter: _button gets 0, _lcsVal gets 1, and the point group
 * takes the next value, 2, when the callback runs.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///描述对应TCmpLocus 结构
    /// </summary>
    public partial class TCmpLocus : StructBase
    {


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            int currentId = 0;
            // A nested read keeps the caller's parentId and records the current stream position as
            // StartReadPosition, which anchors the relative reads below.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                // 记录当前结构开始读取的位置
                this.StartReadPosition = reader.BaseStream.Position;
            }


            //1// DataField: 36 bytes	Offset: 0			名称------- _button  struct TCmpButton 按钮基础数据
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TCmpButton(), "_button", "按钮基础数据", "->TCmpButton", "按钮基础数据", parentId: parentId, currentId: currentId++);
            //2// DataField: 4 bytes	Offset: 36			名称------- _lcsFlg  //bit0()-
            //TCmpLocus::PlayBack::bit0
            //0-不开放lcsbk结构的地址
            //1-开放地址
            reader.ReadUInt32(node, "_lcsFlg", "_lcsFlg", "//bit0()-\r\n", parentId: parentId);

            //3// DataField: 16 bytes	Offset: 40			名称------- _lcsVal  struct Var 轨迹读取值
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_lcsVal", "轨迹读取值", "->Var", "轨迹读取值", parentId: parentId, currentId: currentId++);

            //4// DataField: 4 bytes	Offset: 56			名称------- _nPts  //点数  
            //点的数量	
            FieldItem<uint> nPts = reader.ReadUInt32(node, "_nPts", "点数", parentId: parentId);

            //5// DataField: 8bytes	Offset: 60			名称------- _pts  struct Point 轨迹点
            reader.ReadRelativeData(StartReadPosition, node, context, (t) =>
                 {
                     string callerParentId = parentId;
                     //轨迹点数据 
                     var pointsParentId = CommonUtil.GenerateNewParentId(callerParentId, currentId++);
                     // The loop runs nPts.Value times, so a count of 0 adds no points; for
                     // example, 3 points get ids 0 to 2 and names 轨迹点_1 to 轨迹点_3.
                     for (int i = 0; i < nPts.Value; i++)
                     {
                         var pointNumber = i + 1;
                         string name = string.Format("轨迹点_{0}", pointNumber);
                         string @explain = string.Format("轨迹点_{0}", pointNumber);
                         // Points are read into t, the object passed to the callback, not into
                         // node, and all of them share pointsParentId.
                         reader.ReadBaseData(t, context, () => new Point(), name, @explain, "->Point[]",
                             parentId: pointsParentId, currentId: i);
                     }
                 }, "_pts", "轨迹点", "->Point[]", "轨迹点", parentId: parentId);

        }
    }
}
