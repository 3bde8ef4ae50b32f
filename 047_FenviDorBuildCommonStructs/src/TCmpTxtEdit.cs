/*
 * Reads a text-edit component record and attaches a readable explanation to its flag word.
 * GenerateStructNode reads the flag, an inline rectangle, the scroll-bar width, the mapped key and
 * the gallery ID. It then reads relative links for edit properties, read and write addresses,
 * trigger, input order, keyboard, operation properties, two notify groups, enable and display
 * controls, an inline shadow, the dynamic graphic, two conversion macros and the communication
 * control. The gallery ID is also handed to SearchHelper.InitSearchGalleryInfo. ExplanFlag reports
 * single bits itself and passes bits 8 to 10 to ExplanCanType.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class TCmpTxtEdit : StructBase
    {
        public uint _flag;                  //bit0(可触控触发输入)//bit1(可条件触发输入)//bit2(字节交换)//bit3(Unicode)//bit4(密码)//bit5(使用输入次序)//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)//bit13(滚动条浏览)//bit14(划屏浏览)
        public Rect _rt;

        public uint _brwsWd;                    //滚动条宽度
        public uint _keyId;                     //映射键值(0表示不使用)
        public uint _gId;                       //图库(位图,向量图)ID号
        public EditInf
            _edit;

        public Var _read;

        public Var _write;

        public CondTrig
            _trig;

        public InputSeq
            _seq;

        public KeyBdCtr
            _key;

        public OperPrm
            _operPrm;

        public OperGrps[] _notify { get; private set; }

        public CondCtrl
            _enbCtrl;

        public CondCtrl
            _dspCtrl;

        public TShadow _shd;

        public DynaGraphCtrl
            _dyna;

        public MacInf[] _mac { get; private set; }

        public CondCtrl
            _commCtrl;


        /// <summary>
        /// Allocates the inline parts and the two-slot arrays: _notify holds the before- and
        /// after-operation entries and _mac the read and write conversion macros, matching the
        /// indexed reads in GenerateStructNode.
        /// </summary>
        public TCmpTxtEdit()
        {
            _rt = new Rect();
            _notify = new OperGrps[2];
            _shd = new TShadow();
            _dyna = new DynaGraphCtrl();
            _mac = new MacInf[2];
        }

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            ExplanFlag(reader.ReadUInt32(node, "_flag",
                "_flag", "//bit0(可触控触发输入)\r\n//bit1(可条件触发输入)\r\n//bit2(字节交换)\r\n//bit3(Unicode)\r\n//bit4(密码)\r\n//bit5(使用输入次序)\r\n//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)\r\n//bit13(滚动条浏览)\r\n//bit14(划屏浏览)\r\n")); //bit0(可触控触发输入)//bit1(可条件触发输入)//bit2(字节交换)//bit3(Unicode)//bit4(密码)//bit5(使用输入次序)//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)//bit13(滚动条浏览)//bit14(划屏浏览)
            // _rt here and _shd later are read in place with ReadBaseData; the other structured
            // fields are relative links that take StartReadPosition.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域");
            reader.ReadUInt32(node, "_brwsWd", "滚动条宽度", "滚动条宽度"); //滚动条宽度
            reader.ReadUInt32(node, "_keyId", "映射键值", "映射键值(0表示不使用)"); //映射键值(0表示不使用)
            // The FieldItem returned for the gallery ID goes straight to
            // SearchHelper.InitSearchGalleryInfo as it is read, so the search helper receives this
            // component's gallery ID.
            SearchHelper.InitSearchGalleryInfo(reader.ReadUInt32(node, "_gId", "图库ID号", "图库(位图,向量图)ID号")); //图库(位图,向量图)ID号
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EditInf(), "_edit", "编辑框属性",
                "->EditInf", "编辑框属性(字体,位置,行数,字符数等)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var",
                "读地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var",
                "写地址");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件",
                "->CondTrig", "触发条件");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new InputSeq(), "_seq", "输入次序",
                "->InputSeq", "输入次序");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyBdCtr(), "_key", "键盘设置",
                "->KeyBdCtr", "键盘设置");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性",
                "->OperPrm", "操作属性(操作确认、特效操作等)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知",
                "->OperGrps[]", "操作前通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知",
                "->OperGrps[]", "操作后通知");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制",
                "->CondCtrl", "使能控制");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制",
                "->CondCtrl", "显现控制");
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "阴影", "->TShadow");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形",
                "->DynaGraphCtrl", "动态图形");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new MacInf(), "_mac[0]", "读转换宏", "->MacInf[]",
                "读转换宏");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new MacInf(), "_mac[1]", "写转换宏", "->MacInf[]",
                "写转换宏");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_commCtrl", "通信设置",
                "->CondCtrl", "通信设置");
        }

        /// <summary>
        /// Each bit line shifts one bit down and compares it with 1, so unlisted bits such as 6, 7,
        /// 11 and 15 upward never show. Example: 0x6211 gives bits 0 and 4 ON, bits 1, 2, 3 and 5
        /// OFF, enable-mismatch mode 2 (hide), and bits 13 and 14 ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var num = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(num.GetHexStr());

            sb.AppendLine((num & 1u) == 1u ? "bit0(可触控触发输入):ON" : "bit0(可触控触发输入):OFF");
            sb.AppendLine((((num >> 1) & 1u) == 1u) ? "bit1(可条件触发输入):ON" : "bit1(可条件触发输入):OFF");
            sb.AppendLine((((num >> 2) & 1u) == 1u) ? "bit2(字节交换):ON" : "bit2(字节交换):OFF");
            sb.AppendLine((((num >> 3) & 1u) == 1u) ? "bit3(Unicode):ON" : "bit3(Unicode):OFF");
            sb.AppendLine((((num >> 4) & 1u) == 1u) ? "bit4(密码):ON" : "bit4(密码):OFF");
            sb.AppendLine((((num >> 5) & 1u) == 1u) ? "bit5(使用输入次序):ON" : "bit5(使用输入次序):OFF");
            // The multi-bit field is written between bit 5 and bit 13, so the lines come out in
            // bit order.
            ExplanCanType(sb, num);
            sb.AppendLine((((num >> 13) & 1u) == 1u) ? "bit13(滚动条浏览):ON" : "bit13(滚动条浏览):OFF");
            sb.AppendLine((((num >> 14) & 1u) == 1u) ? "bit14(划屏浏览):ON" : "bit14(划屏浏览):OFF");
            fieldItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Masks the three bits 8 to 10 to a value from 0 to 7. Values 0 to 2 have named modes, and
        /// 3 to 7 print the abnormal-data line with the number; for example, 0x700 gives 7.
        /// </summary>
        private static void ExplanCanType(StringBuilder sb, uint flag)
        {
            var num = (flag >> 8) & 7u;
            switch (num)
            {
                case 0u:
                    sb.AppendLine("bit8~10(使能条件不符时):0-无");
                    break;
                case 1u:
                    sb.AppendLine("bit8~10(使能条件不符时):1-显示无效标记");
                    break;
                case 2u:
                    sb.AppendLine("bit8~10(使能条件不符时):2-隐藏");
                    break;
                default:
                    sb.AppendLine("bit8~10(使能条件不符时):数据异常_" + num);
                    break;
            }
        }
    }
}
