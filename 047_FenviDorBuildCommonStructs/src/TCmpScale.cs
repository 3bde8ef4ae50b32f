using FenviDor.Spy.Extensions;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    ///刻度构件
    /// </summary>
    internal class TCmpScale : StructBase
    {
        /// <summary>
        ///图形构件共用属性 
        /// </summary>
        public TCmpGraph _graph;

        /// <summary>
        ///刻度标志,_sclFlg: bit0=0 横向 ; bit0=1 纵向; bit1=0 左向/下向; bit1=1右向/上向;
        ///bit2=0刻度线为实线; bit2=1刻度线为虚线;
        ///bit4=0刻度尺为直线; bit4=1刻度尺为弧形;
        ///bit5=0左/上刻度显示; bit5=1右/下刻度显示; 
        ///bit6=0 不绘制 0 的刻度; bit6=1绘制 0 的刻度; 
        ///bit7=0 标尺值最小位置对应原始量,大原始量值如 0垂直刻度尺_arc左角 0 刻度,水平刻度尺 _arc 的上角 0,弧线刻度尺_arc 的中心为 0 刻度, 或需要时按右角为 0 的方式显示; bit7=1 标尺值最大位置对应原始量,大原始量值如 0 垂直刻度尺_arc 左角 0 刻度,水平刻度尺 _arc 的上角 0,弧线刻度尺_arc 的中心为 0 刻度,或需要时按右角为 0 的方式显示; 
        ///bit18=1 实时绘制 bit19=1 增长方式绘制,开机清除,由宏清除绘图队列 
        /// </summary>
        public uint _sclFlg;

        /// <summary>
        /// 最小值
        /// 初值：0，当T_DyPara::vVal1有数值时，覆盖 此值；为0时则不覆盖为原值。
        /// </summary>
        public Var _minVal;

        /// <summary>
        /// 最大值
        /// 初值：0，当T_DyPara::vVal2有数值时，覆盖 此值；为0时则不覆盖为原值。
        /// </summary>
        public Var _maxVal;

        /// <summary>
        /// 用于弧形刻度： arcRt.base_rt.left/top————为弧形圆心； arcRt.base_rt.base_rt.width/height()——弧形宽度/高度
        /// 2 倍还为角度
        /// </summary>
        public Arc _arc;

        /// <summary>
        /// 刻度信息
        /// </summary>
        public ScaleInf _scl;

        public TCmpScale()
        {
            _arc = new Arc();
        }

        /// <summary>
        /// _sclFlg is read without a bit explanation; its bit meanings appear only in the field
        /// doc. The Arc is inline, between the min/max offsets and the _scl offset.
        /// </summary>
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new TCmpGraph(), "_graph", "_graph", "->TCmpGraph");
            reader.ReadUInt32(node, "_sclFlg", "_sclFlg");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_minVal", "最小值", "->Var");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new Var(), "_maxVal", "最大值", "->Var");
            reader.ReadBaseData(node, context, () => new Arc(), "_arc", "用于弧形刻度", "->Arc");
            reader.ReadRelativeData(base.StartReadPosition, node, context, () => new ScaleInf(), "_scl", "_scl", "->ScaleInf");
        }
    }
}
