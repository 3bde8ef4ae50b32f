using System;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 窗口
    /// </summary>
    class WndPrm : StructBase
    {
        //_flag 4 该字段中各标志位置1表示使能
        //bit0(窗口关闭时切换安全等级)
        //bit1(弹出时居中显示) 
        //bit2(显示标题栏) 
        //bit3(显示关闭按钮)
        //bit4(垄断)
        //bit8(淡入)
        //bit9(淡出)
        //bit16(设置标题栏颜色)
        public UInt32 _flag;
        //_rt 16 窗口区域
        public Rect _rt;
        //_wndGrd 1 窗口的安全等级
        public byte _wndGrd;
        //_ret2Grd 1 窗口关闭时切换到安全等级
        public byte _ret2Grd;
        //_res1 2 对齐字段,保留填零
        public UInt16 _res1;
        //_id 4 窗口ID
        public UInt32 _id;
        /// <summary>
        /// 底层窗口
        /// </summary>
        public UInt32[] _bottoms;
        //_caption 32 标题内容
        public Text _caption;
        //_brh 20 填充画刷(包括图样填充和渐变填充)
        public TBrush _brh;
        //_img 16 图片填充
        public ImgInf _img;
        //_frmColor 4 边框颜色
        public UInt32 _frmColor;
        //_frmWid 1 边框宽度
        public byte _frmWid;
        //_transparency 1 透明度
        public byte _transparency;
        //_res2 2 对齐字段,保留填零
        public UInt16 _res2;
        //FcOffsTab offs    8    窗口元件动作控制数组
        public WgtActOffsTab _acts;
        //TCmpLibFrm lib     元件对象数组数据,_offs表示其偏移量。
        public TCmpLibFrm _cmps;
        //TCmpOffsTab _fcsLst 元件焦点跳转顺序表，各条目内容均为元件对象偏移量，* 条目数等于_tagCnt，显示时按此顺序决定元件光标跳转顺序。
        public TCmpOffsTab _fcsLst;

        //_titleBrh	20	标题栏颜色填充                120111
        public TBrush _titleBrh;


        public WndPrm()
        {
            _rt = new Rect();
            _bottoms = new uint[3];
            _brh = new TBrush();
            _titleBrh = new TBrush();
        }

        /// <summary>
        /// Reads must follow the exact byte layout; inline fields (Rect, brushes) consume bytes in
        /// place while relative fields read an offset and follow it.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            //_flag 4 该字段中各标志位置1表示使能
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(窗口关闭时切换安全等级)\r\n//bit1(弹出时居中显示) \r\n//bit2(显示标题栏) \r\n//bit3(显示关闭按钮)\r\n//bit4(垄断)\r\n//bit8(淡入)\r\n//bit9(淡出)\r\n//bit16(设置标题栏颜色)\r\n");
            ExplanFlag(flagField);
            //_rt 16 窗口区域
            reader.ReadBaseData(node, context, () =>
            {
                return new Rect();
            }, "_rt", "窗口区域", "->Rect", "窗口区域");
            //_wndGrd 1 窗口的安全等级
            reader.ReadByte(node, "_wndGrd", "窗口的安全等级", "窗口的安全等级");
            //_ret2Grd 1 窗口关闭时切换到安全等级
            reader.ReadByte(node, "_ret2Grd", "窗口关闭时切换到安全等级", "窗口关闭时切换到安全等级");
            //_res1 2 对齐字段,保留填零
            reader.ReadUInt16(node, "_res1", "对齐字段,保留填零", "对齐字段,保留填零");
            //_id 4 窗口ID
            _id = reader.ReadUInt32(node, "_id", "窗口ID", "窗口ID").Value;
            //_bottoms 12 底层窗口
            reader.ReadUInt32Array(node, 3, "_bottoms", "底层窗口", "底层窗口");
            //_caption 32 标题内容
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new Text();
            }, "_caption", "标题内容", "->Text", "标题内容");
            //_brh 20 填充画刷(包括图样填充和渐变填充)
            reader.ReadBaseData(node, context, () =>
            {
                return new TBrush();
            }, "_brh", "填充画刷", "->TBrush", "填充画刷(包括图样填充和渐变填充)");
            //_img 16 图片填充
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new ImgInf();
            }, "_img", "图片填充", "->ImgInf", "图片填充");
            //_frmColor 4 边框颜色
            reader.ReadUInt32(node, "_frmColor", "边框颜色", "边框颜色");
            //_frmWid 1 边框宽度
            reader.ReadByte(node, "_frmWid", "边框宽度", "边框宽度");
            //_transparency 1 透明度
            reader.ReadByte(node, "_transparency", "透明度", "透明度(值为0~100)");
            //_res2 2 对齐字段,保留填零
            reader.ReadUInt16(node, "_res2", "对齐字段,保留填零", "对齐字段,保留填零");
            //_acts 窗口元件动作控制数组
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new WgtActOffsTab();
            }, "_acts", "_acts", "->WgtActOffsTab");
            //_cmps 元件列表
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new TCmpLibFrm();
            }, "_cmps", "元件列表", "->TCmpLibFrm");
            //_fcsLst 焦点跳转顺序表
            reader.ReadRelativeData(StartReadPosition, node, context, () =>
            {
                return new TCmpOffsTab();
            }, "_fcsLst", "焦点跳转顺序表", "->TCmpOffsTab", "焦点跳转顺序表(以焦点顺序排列的元件偏移表)");
            //_titleBrh	20	标题栏颜色填充
            reader.ReadBaseData(node, context, () =>
            {
                return new TBrush();
            }, "_titleBrh", "标题栏颜色填充", "->TBrush", "标题栏颜色填充");
        }

        /// <summary>
        /// Bits 8 and 9 (fade in and fade out) are documented but not printed here.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint flag = fieldItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(窗口关闭时切换安全等级):ON" : "bit0(窗口关闭时切换安全等级):OFF");
            sb.AppendLine((flag >> 1 & 1u) == 1u ? "bit1(弹出时居中显示):ON" : "bit1(弹出时居中显示):OFF");
            sb.AppendLine((flag >> 2 & 1u) == 1u ? "bit2(显示标题栏):ON" : "bit2(显示标题栏):OFF");
            sb.AppendLine((flag >> 3 & 1u) == 1u ? "bit3(显示关闭按钮):ON" : "bit3(显示关闭按钮):OFF");
            sb.AppendLine((flag >> 4 & 1u) == 1u ? "bit4(垄断):ON" : "bit4(垄断):OFF");
            sb.AppendLine((flag >> 16 & 1u) == 1u ? "bit16(设置标题栏颜色):ON" : "bit16(不使用标题栏颜色):OFF");
            fieldItem.Explanation = sb.ToString();
        }
    }
}
