/*
 * Reads a query-control record: a flag whose low four bits pick the query method, then five Var
 * references for mode, trigger, query register, extra parameter and a second query register. The
 * node's description is set here, and the flag gets no bit-by-bit explanation. The meaning of the
 * method codes is given only in the field comment, which lists different codes for each query
 * target.
 */
using System.ComponentModel;
using System.IO;
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class SerchCtrl : StructBase
    {
        public uint _flag;
        public Var _mode;
        public Var _trig;
        public Var _serch;
        public Var _prm;
        public Var _serch2;

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            node.Description = "查询控制";
            reader.ReadUInt32(node, "_flag", "_flag", "//bit0~3(查询方式)-\r\n//【报警事件】(0-按日期,1-按时间,2-按顺序,3-按编码,4-按组别,5-按级别) \r\n//【历史数据】(0-按日期,1-按时间,2-按顺序)\r\n//【操作日志】(0-按日期,1-按时间,2-按顺序,3-按用户名)\r\n//【用户权限】(0-按用户名)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_mode", "查询方式", "->Var", "查询方式(无符号)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_trig", "查询触发", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_serch", "查询寄存器", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm", "其他参数", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_serch2", "查询寄存器2", "->Var");
        }
    }
}
