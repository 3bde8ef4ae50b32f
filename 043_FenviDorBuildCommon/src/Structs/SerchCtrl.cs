/*
 * Describes the binary layout of a query-control record and turns it into a StructNode tree.
 * GenerateStructNode reads a 32-bit flag inline, then five pointer fields (_mode, _trig, _serch,
 * _prm, _serch2) through ReadRelativeData, each decoded as a Var relative to StartReadPosition.
 * The public fields mirror those record members, and the reads run in stream order, so the call
 * order has to match the record layout.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 查询控制
    /// </summary>
    [Serializable]
    public partial class SerchCtrl : StructBase
    {
        /// <summary>
        /// 标识
        /// </summary>
        public uint _flag;	/*
   //bit0~3(查询方式)-
   //【报警事件】(0-按日期,1-按时间,2-按顺序,3-按编码,4-按组别,5-按级别) 
   //【历史数据】(0-按日期,1-按时间,2-按顺序)
   //【操作日志】(0-按日期,1-按时间,2-按顺序,3-按用户名)
   //【用户权限】(0-按用户名)
	*/
        /// <summary>
        /// 查询方式
        /// </summary>
        public Var _mode;	//->Var	查询方式(无符号)
        /// <summary>
        /// 查询触发
        /// </summary>
        public Var _trig;	//->Var	
        /// <summary>
        /// 查询寄存器
        /// </summary>
        public Var _serch;	//->Var
        /// <summary>
        /// 其他参数
        /// </summary>
        public Var _prm;	//->Var
        /// <summary>
        /// 查询寄存器2，20110928添加
        /// </summary>
        public Var _serch2;	//->Var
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
            // Ordinal passed to each ReadRelativeData call and incremented after it, so _mode gets
            // 0, _trig 1, _serch 2, _prm 3 and _serch2 4; inserting a pointer shifts every later
            // index.
            var offsetIndex = 0;
            // An empty parentId marks the record as the root of the tree: only then does the base
            // class set up the node and the node gets its description.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = "查询控制";
            }
            else //非根节点才用到StartReadPosition来计算偏移
            {
                // For a nested record the current stream position is the record's start, which the
                // relative pointer reads below use as their base.
                StartReadPosition = reader.BaseStream.Position;
            }

            // Read first because the flag precedes the pointers in the layout; bits 0 to 3 hold
            // the query mode, so the mode value ranges from 0 to 15.
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3(查询方式)-\r\n" +
                                                      "//【报警事件】(0-按日期,1-按时间,2-按顺序,3-按编码,4-按组别,5-按级别) \r\n" +
                                                      "//【历史数据】(0-按日期,1-按时间,2-按顺序)\r\n" +
                                                      "//【操作日志】(0-按日期,1-按时间,2-按顺序,3-按用户名)\r\n" +
                                                      "//【用户权限】(0-按用户名)", parentId: parentId);

            // Each pointer read gets a factory lambda, and every invocation creates a new Var to
            // decode the target.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_mode", "查询方式", "->Var",
                                    "查询方式(无符号)", null, parentId, offsetIndex++); //->Var

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trig", "查询触发", "->Var", null,
                                    null, parentId, offsetIndex++); //->Var

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_serch", "查询寄存器", "->Var",
                                    null, null, parentId, offsetIndex++); //->Var

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm", "其他参数", "->Var", null,
                                    null, parentId, offsetIndex++); //->Var

            // Last pointer in the record, read after _prm; it takes index 4.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_serch2", "查询寄存器2", "->Var", null,
                                    null, parentId, offsetIndex++); //->Var
        }
    }
}
