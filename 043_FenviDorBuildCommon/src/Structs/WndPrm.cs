/*
 * Reads a window definition in stream order: flags, area, security levels, id, bottom windows,
 * caption, fill, image, border, transparency, actions, components, focus order, title bar brush
 * and window name. The window id is kept in _id. After each window is read, WndSeg, a
 * ReferenceList of WndPrm, uses that id to label the window's node and the field that refers to
 * it. Root nodes also get a flag explanation from ExplanFlag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    public partial class WndPrm : StructBase
    {





        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Numbers the child structs in read order: _rt 0, _caption 1, _brh 2, _img 3, _acts 4,
            // _cmps 5, _fcsLst 6 and _titleBrh 7.
            int currentId = 0;
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
            {
                base.GenerateStructNode(reader, node, context, null); //设置类型,大小,名称等
            }
            else
            {
                this.StartReadPosition = reader.BaseStream.Position;
            }

            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "//bit0(窗口关闭时切换安全等级)\r\n//bit1(弹出时居中显示) \r\n//bit2(显示标题栏) \r\n//bit3(显示关闭按钮)\r\n//bit4(垄断)\r\n//bit8(淡入)\r\n//bit9(淡出)\r\n//bit16(设置标题栏颜色)\r\n//bit17(_wndName字段存在)\r\n", parentId: parentId);
            // The explanation is attached only at the root; nested windows keep the raw flag
            // description.
            if (string.IsNullOrEmpty(parentId)) //此节点为根节点
                ExplanFlag(flagField);

            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "窗口区域", "->Rect", "窗口区域", parentId: parentId, currentId: currentId++);
            // These two bytes and the 2-byte _res1 make up 4 bytes. Dropping or resizing any of
            // the three would shift every later field.
            reader.ReadByte(node, "_wndGrd", "窗口的安全等级", "窗口的安全等级", parentId: parentId);
            reader.ReadByte(node, "_ret2Grd", "窗口关闭时切换到安全等级", "窗口关闭时切换到安全等级", parentId: parentId);
            reader.ReadUInt16(node, "_res1", "对齐字段,保留填零", "对齐字段,保留填零", parentId: parentId);
            // Kept on the object because WndSeg.ReferenceReaded reads _id to name the window's
            // node.
            this._id = reader.ReadUInt32(node, "_id", "窗口ID", "窗口ID", parentId: parentId, createField: true).Value; //很重要的键值

            // Three uint values, 12 bytes, read as one array.
            reader.ReadUInt32Array(node, 3, "_bottoms", "底层窗口", "底层窗口", parentId: parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new Text(), "_caption", "标题内容", "->Text", "标题内容", parentId: parentId, currentId: currentId++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_brh", "填充画刷", "->TBrush", "填充画刷(包括图样填充和渐变填充)", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new ImgInf(), "_img", "图片填充", "->ImgInf", "图片填充", parentId: parentId, currentId: currentId++);
            reader.ReadUInt32(node, "_frmColor", "边框颜色", "边框颜色", parentId: parentId);
            // _frmWid, _transparency and _res2 again make up 4 bytes before the _acts reference.
            reader.ReadByte(node, "_frmWid", "边框宽度", "边框宽度", parentId: parentId);
            reader.ReadByte(node, "_transparency", "透明度", "透明度(值为0~100)", parentId: parentId);
            reader.ReadUInt16(node, "_res2", "对齐字段,保留填零", "对齐字段,保留填零", parentId: parentId);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new WgtActOffsTab(), "_acts", "_acts", "->WgtActOffsTab", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCmpLibFrm(), "_cmps", "元件列表", "->TCmpLibFrm", parentId: parentId, currentId: currentId++);
            reader.ReadRelativeData(this.StartReadPosition, node, context, () => new TCmpOffsTab(), "_fcsLst", "焦点跳转顺序表", "->TCmpOffsTab", "焦点跳转顺序表(以焦点顺序排列的元件偏移表)", parentId: parentId, currentId: currentId++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_titleBrh", "标题栏颜色填充", "->TBrush", "标题栏颜色填充", parentId: parentId, currentId: currentId++);
            reader.ReadUInt32(node, "_wndName", "窗口名称", "窗口名称", parentId: parentId);
        }
        /// <summary>
        /// Writes the hex value, then lines for bits 0 to 4, 16 and 17. The bit17 line says whether
        /// _wndName exists instead of saying ON or OFF. For example, 0x30004 shows bit2 ON, bit16
        /// ON and bit17 present, with the rest OFF.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine((flag & 1u) == 1u ? "bit0(窗口关闭时切换安全等级):ON" : "bit0(窗口关闭时切换安全等级):OFF");
            sb.AppendLine(((flag >> 1) & 1u) == 1u ? "bit1(弹出时居中显示):ON" : "bit1(弹出时居中显示):OFF");
            sb.AppendLine(((flag >> 2) & 1u) == 1u ? "bit2(显示标题栏):ON" : "bit2(显示标题栏):OFF");
            sb.AppendLine(((flag >> 3) & 1u) == 1u ? "bit3(显示关闭按钮):ON" : "bit3(显示关闭按钮):OFF");
            sb.AppendLine(((flag >> 4) & 1u) == 1u ? "bit4(垄断):ON" : "bit4(垄断):OFF");
            sb.AppendLine(((flag >> 16) & 1u) == 1u ? "bit16(设置标题栏颜色):ON" : "bit16(不使用标题栏颜色):OFF");
            sb.AppendLine(((flag >> 17) & 1u) == 1u ? "bit17(_wndName字段存在)" : "bit17(_wndName字段不存在)");
            fieldItem.Explanation = sb.ToString();
        }
    }

    public partial class WndSeg : ReferenceList<WndPrm>
    {
        /// <summary>
        /// Index 3 gives "_wins[3]".
        /// </summary>
        protected override string GetFieldName(int index)
        {
            return string.Format("_wins[{0}]", index);
        }
        /// <summary>
        /// Runs after a window is read. It names the window's node "窗口_" plus _id, so id 12 gives
        /// "窗口_12". It then finds the field in Node.Fields whose RelationNode is this child. If
        /// that field is a FieldItem&lt;UInt32&gt;, it copies the name into the field's
        /// description. A missing field, or one of another type, is left unchanged.
        /// </summary>
        protected override void ReferenceReaded(StructNode childNode, WndPrm obj)
        {
            // The base handling runs first, before the node text is replaced.
            base.ReferenceReaded(childNode, obj);
            childNode.Text = "窗口_" + obj._id;
            var field = Node.Fields.FirstOrDefault(t => t.RelationNode == childNode);
            if (field == null)
                return;
            var fieldUINT = field as FieldItem<UInt32>;
            if (fieldUINT != null)
            {
                fieldUINT.Description = childNode.Text;
            }
        }
        protected override string GetTypeName()
        {
            return "->WndPrm";
        }
        protected override WndPrm CreateObject()
        {
            return new WndPrm();
        }
    }

}
