/*
 * Maps the common button component, whose structure is also read as the first part of a bit
 * switch. GenerateStructNode first reads the flag, the inline area rectangle and the key ID. It
 * then reads the display, operation, two notification, enable, display, action-table,
 * dynamic-graph and communication entries through ReadRelativeData. ExplanFlag decodes only bits 8
 * to 10 of the flag, which choose what happens when the enable condition is not met.
 */
namespace FenviDor.Build.Common.Structs
{
    class TCmpButton : StructBase
    {
        public uint _flag;
        /// <summary>
        /// 区域
        /// </summary>
        public Rect _rt;
        /// <summary>
        /// 映射键值
        /// </summary>
        public uint _keyId;
        /// <summary>
        /// 显示属性
        /// </summary>
        public DspPrm _dspPrm;
        /// <summary>
        /// 操作属性
        /// </summary>
        public OperPrm _operPrm;
        /// <summary>
        /// 操作前通知,操作后通知
        /// </summary>
        public OperGrps[] _notify { get; private set; }
        /// <summary>
        /// 使能控制
        /// </summary>
        public CondCtrl _enbCtrl;
        /// <summary>
        /// 显现控制
        /// </summary>
        public CondCtrl _dspCtrl;
        /// <summary>
        /// _acts
        /// </summary>
        public WgtActOffsTab _acts;
        /// <summary>
        /// 动态图形
        /// </summary>
        public DynaGraphCtrl _dyna;
        /// <summary>
        /// 通信设置
        /// </summary>
        public CondCtrl _commCtrl;
        /// <summary>
        /// _notify gets exactly two slots, index 0 for the before-operation notice and index 1 for
        /// the after-operation notice, matching the two reads in GenerateStructNode.
        /// </summary>
        public TCmpButton()
        {
            this._rt = new Rect();
            this._notify = new OperGrps[2];
            this._dyna = new DynaGraphCtrl();
        }
        
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
        {
            // The base step runs before the flag read, so its work on the reader and node happens
            // first.
            base.GenerateStructNode(reader, node, context);            
            ExplanFlag(reader.ReadUInt32(node, "_flag", "_flag", @"//bit0~3()-()
//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)
"));
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            // A key ID of 0 means no key mapping is used.
            reader.ReadUInt32(node, "_keyId", "映射键值", "映射键值(0表示不使用)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DspPrm(), "_dspPrm", "显示属性", "->DspPrm", "显示属性(图库,标签等)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性(操作确认、特效操作等)");
            // The two notification groups are read back to back with the before-operation group
            // first; swapping the reads would mislabel both.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知", "->OperGrps[]", "操作前通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知", "->OperGrps[]", "操作后通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new WgtActOffsTab(), "_acts", "_acts", "->WgtActOffsTab");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "_dyna", "->DynaGraphCtrl", "动态图形");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_commCtrl", "通信设置", "->CondCtrl", "通信设置");


        }

        /// <summary>
        /// Writes the flag in hex, then one line for bits 8 to 10: 0 nothing, 1 show an invalid
        /// mark, 2 hide. Values 3 to 7 are reported as abnormal with the value appended. Example:
        /// 0x200 gives (0x200 &gt;&gt; 8) &amp; 7 = 2, hide.
        /// </summary>
        static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var value = fieldItem.Value;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            var s = value >> 8 & 7u;
            switch (s)
            {
                case 0:
                    builder.AppendLine("bit8~10(使能条件不符时):0-无");
                     break;
                case 1:
                    builder.AppendLine("bit8~10(使能条件不符时):1-显示无效标记");
                    break;
                case 2:
                    builder.AppendLine("bit8~10(使能条件不符时):2-隐藏");
                    break;
                default:
                    builder.AppendLine("bit8~10(使能条件不符时):数据异常_" + s);
                    break;
            }
            fieldItem.Explanation = builder.ToString();
        }

    }
}
