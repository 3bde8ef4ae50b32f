/*
 * Decodes one text-edit component record from a binary stream into a StructNode tree.
 * GenerateStructNode reads a 32-bit flag word, inline values and a chain of nested structures,
 * mostly through ReadRelativeData anchored at StartReadPosition. Each read consumes bytes, so
 * fields must be read strictly in stream order. For a root record (no parentId) it also builds a
 * per-bit explanation of the flag through ExplanFlag and ExplanCanType, and registers the gallery
 * ID with SearchHelper. When the record is nested, it skips those steps and records only the
 * fields.
 */
using System;
using System.IO;
using System.Text;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    public partial class TCmpTxtEdit : StructBase
    {


        /// <summary>
        /// The call order must match the binary layout exactly: adding, dropping or reordering a
        /// read shifts every field after it.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Sequential child index for each nested-structure read; plain ReadUInt32 fields use
            // none, so the ids run from 0 for _rt to 16 for _commCtrl.
            int currentId = 0;
            // A null or empty parentId marks this record as the root, so the base class handles
            // the common start of the record; otherwise it is embedded in another struct.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position; //此时起始值为当前字段起始偏移位置
            }

            var fieldItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(可触控触发输入)\r\n" +
                                                                      "//bit1(可条件触发输入)\r\n" +
                                                                      "//bit2(字节交换)\r\n" +
                                                                      "//bit3(Unicode)\r\n" +
                                                                      "//bit4(密码)\r\n" +
                                                                      "//bit5(使用输入次序)\r\n" +
                                                                      "//bit8~10(使能条件不符时)-(0-无,1-显示无效标记,2-隐藏)\r\n" +
                                                                      "//bit13(滚动条浏览)\r\n" +
                                                                      "//bit14(划屏浏览)\r\n", null, parentId);
            // The explanation is attached only for the root record, so nested copies show just the
            // raw flag.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(fieldItem);
            }

            // _rt is read with ReadBaseData, which takes no start position, unlike the relative
            // reads that follow; _shd further down is read the same way.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, currentId++);
            reader.ReadUInt32(node, "_brwsWd", "滚动条宽度", "滚动条宽度", null, parentId);
            reader.ReadUInt32(node, "_keyId", "映射键值", "映射键值(0表示不使用)", null, parentId);
            var gId = reader.ReadUInt32(node, "_gId", "图库ID号", "图库(位图,向量图)ID号", null, parentId);
            if (string.IsNullOrEmpty(parentId))
            {
                // Only a root record registers its gallery ID; nested text-edit records do not
                // call SearchHelper.
                SearchHelper.InitSearchGalleryInfo(gId);
            }
            // Each ReadRelativeData call receives StartReadPosition, so the referenced structure
            // is located relative to where this record's fields start, not to the reader's current
            // position.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new EditInf(), "_edit", "编辑框属性", "->EditInf", "编辑框属性(字体,位置,行数,字符数等)", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_read", "读地址", "->Var", "读地址", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Var(), "_write", "写地址", "->Var", "写地址", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发条件", "->CondTrig", "触发条件", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new InputSeq(), "_seq", "输入次序", "->InputSeq", "输入次序", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new KeyBdCtr(), "_key", "键盘设置", "->KeyBdCtr", "键盘设置", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OperPrm(), "_operPrm", "操作属性", "->OperPrm", "操作属性(操作确认、特效操作等)", null, parentId, currentId++);
            // Both _notify entries use the OperGrps factory and differ only by name and id: 8
            // before the operation, 9 after it.
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OperGrps(), "_notify[0]", "操作前通知", "->OperGrps[]", "操作前通知", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new OperGrps(), "_notify[1]", "操作后通知", "->OperGrps[]", "操作后通知", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_enbCtrl", "使能控制", "->CondCtrl", "使能控制", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl", "显现控制", null, parentId, currentId++);
            reader.ReadBaseData(node, context, () => new TShadow(), "_shd", "阴影", "->TShadow", null, null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new DynaGraphCtrl(), "_dyna", "动态图形", "->DynaGraphCtrl", "动态图形", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new MacInf(), "_mac[0]", "读转换宏", "->MacInf[]", "读转换宏", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new MacInf(), "_mac[1]", "写转换宏", "->MacInf[]", "写转换宏", null, parentId, currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new CondCtrl(), "_commCtrl", "通信设置", "->CondCtrl", "通信设置", null, parentId, currentId++);
        }

        /// <summary>
        /// Writes the flag in hex, then ON/OFF lines for single bits in ascending order, with the
        /// three-bit field placed between bit 5 and bit 13. For example, 0x109 gives bit0 ON, bit3
        /// ON, other single bits OFF, and bits 8~10 equal to 1.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            uint value = fieldItem.Value;
            var builder = new StringBuilder();
            builder.Append("flag:");
            builder.AppendLine(value.GetHexStr());
            builder.AppendLine(((value & 0x1) == 0x1) ? "bit0(可触控触发输入):ON" : "bit0(可触控触发输入):OFF");
            builder.AppendLine(((((value >> 1) & 0x1) == 0x1) ? "bit1(可条件触发输入):ON" : "bit1(可条件触发输入):OFF"));
            builder.AppendLine(((((value >> 2) & 0x1) == 0x1) ? "bit2(字节交换):ON" : "bit2(字节交换):OFF"));
            builder.AppendLine(((((value >> 3) & 0x1) == 0x1) ? "bit3(Unicode):ON" : "bit3(Unicode):OFF"));
            builder.AppendLine(((((value >> 4) & 0x1) == 0x1) ? "bit4(密码):ON" : "bit4(密码):OFF"));
            builder.AppendLine(((((value >> 5) & 0x1) == 0x1) ? "bit5(使用输入次序):ON" : "bit5(使用输入次序):OFF"));
            ExplanCanType(builder, value);
            builder.AppendLine(((((value >> 13) & 0x1) == 0x1) ? "bit13(滚动条浏览):ON" : "bit13(滚动条浏览):OFF"));
            builder.AppendLine(((((value >> 14) & 0x1) == 0x1) ? "bit14(划屏浏览):ON" : "bit14(划屏浏览):OFF"));
            fieldItem.Explanation = builder.ToString();
        }

        private static void ExplanCanType(StringBuilder sb, uint flag)
        {
            // Shifting by 8 and masking with 0x7 isolates bits 8 to 10, a range of 0 to 7; for
            // 0x109 this gives (0x109 >> 8) & 7 = 1.
            uint value = (flag >> 8) & 0x7;
            switch (value)
            {
                case 0:
                    sb.AppendLine("bit8~10(使能条件不符时):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(使能条件不符时):1-显示无效标记");
                    break;
                case 2:
                    sb.AppendLine("bit8~10(使能条件不符时):2-隐藏");
                    break;
                // Values 3 to 7 have no defined meaning and are shown as abnormal data followed by
                // the number.
                default:
                    sb.AppendLine("bit8~10(使能条件不符时):数据异常_" + value);
                    break;
            }
        }
    }
}
