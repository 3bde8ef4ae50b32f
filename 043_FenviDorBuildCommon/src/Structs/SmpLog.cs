/*
 * Decodes a data-sampling record into a StructNode: a 32-bit flag, four 32-bit scalars (id,
 * interval, point count, window number), then six pointers resolved relative to StartReadPosition
 * to a trigger condition, pause and clear Vars, extended storage, a channel table and the sample
 * address. When the record is the root, ExplainFlag turns the flag into readable text on its
 * FieldItem. Reads follow the record layout, so their order is fixed.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>数据采样（实时曲线,大数据采样）
    /// </summary>
    public partial class SmpLog : StructBase
    {

        /// <summary>
        /// 从二进制流中生成结构节点信息
        /// </summary>
        /// <param name="reader">二进制流</param>
        /// <param name="node">结构节点信息</param>
        /// <param name="context">上下文信息</param>
        /// <param name="parentId">父id</param>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Ordinal for the pointer fields: _trig 0, _pause 1, _clear 2, _store 3, _chs 4, _smp
            // 5.
            var offsetIndex = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else //非根节点才用到StartReadPosition来计算偏移
            {
                // Nested records take their relative-pointer base from the current stream
                // position.
                StartReadPosition = reader.BaseStream.Position;
            }

            FieldItem<uint> flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(采满自动停止)\r\n" +
                                                                                 "//bit6(仅在指定窗口有效) //120113\r\n" +
                                                                                 "//bit8~15(通道单次采集点数)//120708\r\n", parentId: parentId);
            //解释
            if (string.IsNullOrEmpty(parentId))
            {
                // The explanation is attached only on the root; nested reads leave the flag
                // without one.
                ExplainFlag(flagItem);
            }

            reader.ReadUInt32(node, "id", "id", parentId: parentId);
            // Worked value: an interval of 5 means 500 ms.
            reader.ReadUInt32(node, "_time", "采样时间间隔", "采样时间间隔(单位百毫秒),0表示不使用周期触发", parentId: parentId);
            reader.ReadUInt32(node, "_cnt", "采样点数", "采样点数", parentId: parentId); //->Var 

            reader.ReadUInt32(node, "_winId", "指定窗口号有效", "指定窗口号有效//120113", parentId: parentId);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件",
                                    "->CondTrig", "触发条件", null, parentId, offsetIndex++); //	->CondTrig

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_pause", "暂停控制", "->Var",
                                    "暂停控制//120111", null, parentId, offsetIndex++); //	//->Var

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clear", "清除控制", "->Var",
                                    "清除控制//120111", null, parentId, offsetIndex++); //	//->Var

            reader.ReadRelativeData(StartReadPosition, node, context, () => new TExStore(), "_store", "扩展存储", "->TExStore",
                                    "扩展存储", null, parentId, offsetIndex++); //->TExStore
            
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TChBkInfOffsTab(), "_chs", "通道",
                                    "->TChBkInfOffsTab", "//111108:调整通道描述，方便扩展", null, parentId,
                                    offsetIndex++); //	->TChBkInfOffsTab //111108:调整通道描述，方便扩展
            // The last pointer passes offsetIndex without incrementing because nothing follows it;
            // it gets index 5.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_smp", "采样地址", "->Var", null,
                                    null, parentId, offsetIndex); //->Var 
        }


        /// <summary>
        /// Builds a multi-line explanation: the flag in hex, bit0 and bit6 as ON/OFF, then bits 8
        /// to 15 as a count. Example: flag 0x541 gives bit0 ON, bit6 ON ((0x541 &gt;&gt; 6) &amp; 1
        /// = 1) and a per-pass channel point count of 5 ((0x541 &gt;&gt; 8) &amp; 0xFF).
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            uint flag = flagItem.Value;
            var msg = new System.Text.StringBuilder();
            msg.Append("flag:");
            msg.AppendLine(flag.GetHexStr());
            msg.AppendLine((flag & 0x1) == 1 ? "bit0(采满自动停止):ON" : "bit0(采满自动停止):OFF");
            msg.AppendLine(((flag >> 6) & 0x1) == 1 ? "bit6(仅在指定窗口有效):ON" : "bit6(仅在指定窗口有效):OFF");
            // Only eight bits are kept, so the count ranges from 0 to 255 and higher bits are
            // ignored here.
            msg.Append("bit8~15(通道单次采集点数)为:" + ((flag >> 8) & 0xff));
            flagItem.Explanation = msg.ToString();
        }
    }
}
