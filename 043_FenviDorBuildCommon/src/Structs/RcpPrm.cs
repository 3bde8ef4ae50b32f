/*
 * Parses one recipe-library entry from a binary image into a StructNode tree. Every field is read
 * in the exact byte order of the record, because the BinaryReader is sequential.
 * GenerateStructNode reads inline values (flag, word count, name, row count and a few 32-bit
 * values) directly. For pointer-like fields it calls ReadRelativeData with StartReadPosition as
 * the base and a factory that supplies the struct type for the referenced data. StartReadPosition
 * and the running resultIndex are the state these calls share. ExplainFlag turns the flag bits
 * into readable text on root parses, and VarOffsTab gives ObjectOffsetTab the Var type for the
 * external-address table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;
using ICSharpCode.Core;

namespace FenviDor.Build.Common.Structs
{
    public partial class RcpPrm : StructBase
    {


        
        

        #region GenerateStructNode
        /// <summary>
        /// Root and nested parses differ only in setup. A root parse (null or empty parentId) runs
        /// the base node setup and sets the description, while a nested parse records the current
        /// stream position as the base for relative offsets. After that, both paths read the same
        /// sequence, so adding, removing or reordering any read here shifts every later field.
        /// </summary>
        public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node,GenerateContext context,String parentId)
        {
            // 只有创建根节点的时候做以下操作  
            int resultIndex = 0;
            if (String.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context,null);
                node.Description = "配方库条目内容";
            }
            else
            {
                // This must run before the first read, so that each relative offset below is
                // measured from the first byte of this record and not from wherever the parent
                // left the stream.
                this.StartReadPosition = reader.BaseStream.Position;
            }

            // 生成 flag 节点
            var flagItem = reader.ReadUInt32(node, "_flag","_flag","//bit8(使用外部地址做配方索引)\r\n//bit9(清除当前配方)\r\n//bit10(清除全部配方)\r\n//bit16(数据项描述_itms字段有效)",null,parentId);
            // 只有创建根节点的时候做以下操作  
            if (String.IsNullOrEmpty(parentId))
            {
                // The bit breakdown is attached only when this record is the root; nested parses
                // keep the raw flag value with no explanation.
                ExplainFlag(flagItem);
            }

            // 生成 配方字数 节点
            reader.ReadInt32(node, "_nWords","配方字数",null,parentId);

            // 生成名称 节点
            reader.ReadString(node, NameSize, "_name", "配方名称", null, parentId);

            // Each relative field passes a factory for the struct that parses the target, the
            // field name, a label, a type tag such as "->Var" and resultIndex. resultIndex is
            // post-incremented, so ordinals follow read order: _index gets 0, _clrNow 1, _clrAll 2
            // and _itms 3.
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_index", "索引地址", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_clrNow",
                "清除当前",
                "->Var",
                null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_clrAll",
                "清除全部",
                "->Var",
                null, null, parentId, resultIndex++);

            // 生成 数据项描述 节点
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    // Unlike the surrounding Var targets, the item descriptions point at a
                    // DataItemSet. Bit16 of _flag is documented as marking this field valid, but
                    // the field is read whatever that bit holds.
                    return new DataItemSet();
                },
                "_itms", "数据项描述", "->DataItemSet", null, null, parentId, resultIndex++);

            // 生成功能节点
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    // _oper[0] to _oper[9] are ten consecutive Var references, one per table
                    // operation, and they take ordinals 4 to 13.
                    return new Var();
                },
                "_oper[0]", "上方插行", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[1]", "下方插行", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[2]", "复制", "->Var", null, null, parentId, resultIndex++);


            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[3]", "剪切", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[4]", "粘贴", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[5]", "复制到下一行", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[6]", "保存到启动值", "->Var", null, null, parentId, resultIndex++);


            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[7]", "一键恢复到初始值", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[8]", "一键恢复到启动值", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper[9]", "上传", "->Var", null, null, parentId, resultIndex++);

            // 生成 配方组数 节点
            reader.ReadInt32(node, "_nRows", "配方组数", null, parentId);

            // The import and export targets use InputFile and Db2Csv instead of Var, and they also
            // pass their label as the extra description argument.
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new InputFile();
                },
                "_import", "导入", "->InputFile", "导入", null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Db2Csv();
                },
                "_export", "导出", "->Db2Csv", "导出", null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_status", "状态地址", "->Var", "状态地址", null, parentId, resultIndex++);

            // _initDataFileName is read in place as a plain 32-bit value and is not followed as an
            // offset. It still consumes four bytes between _status and _vars.
            reader.ReadUInt32(
                node, "_initDataFileName", "初始化配方数据文件名", "初始化配方数据文件名", null, parentId);
            // _vars points at an external-address table parsed by VarOffsTab, whose CreateObject
            // produces Var items; it takes ordinal 17.
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new VarOffsTab();
                },
                "_vars", "外部地址", "->VarOffsTab", "外部地址", null, parentId, resultIndex++);

            // _oper2[0] to _oper2[9] take ordinals 18 to 27. Entries 3 to 9 are reserved slots but
            // are still read, so that the stream stays in step with the layout.
            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[0]", "下载", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[1]", "删除整行", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[2]", "删除全部", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[3]", "保留位", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[4]", "保留位", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[5]", "保留位", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[6]", "保留位", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[7]", "保留位", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[8]", "保留位", "->Var", null, null, parentId, resultIndex++);

            reader.ReadRelativeData(
                this.StartReadPosition, node, context, () =>
                {
                    return new Var();
                },
                "_oper2[9]", "保留位", "->Var", null, null, parentId, resultIndex++);
            // The last two fields, the sequence-number title and the group-name title, are plain
            // 32-bit values read in place.
            reader.ReadUInt32(
                node, "_titleSeqNo", "序号标题名称", "序号标题名称", null, parentId);

            reader.ReadUInt32(
                node, "_titleGroupName", "配方组名称", "配方组名称", null, parentId);
        }
        #endregion

        #region ExplainFlag
        /// <summary>
        /// Builds the explanation as the hex value followed by one ON/OFF line for each of bits 8,
        /// 9 and 10; no other bit, bit16 included, is reported. For example, 0x500 gives bit8 ON,
        /// bit9 OFF and bit10 ON.
        /// </summary>
        static void ExplainFlag(FieldItem<uint> flagItem)
        {
            uint v = flagItem.Value;
            StringBuilder desc = new StringBuilder();
            desc.Append("flag:");
            desc.AppendLine(v.GetHexStr());
            // The shift binds tighter than the mask, so this is (v >> 8) & 1, a single bit that is
            // either 0 or 1.
            desc.AppendLine((v >> 8 & 1) == 1
                                ? "bit8(使用外部地址做配方索引):ON"
                                : "bit8(使用外部地址做配方索引):OFF");
            desc.AppendLine((v >> 9 & 1) == 1
                                ? "bit9(清除当前配方):ON"
                                : "bit9(清除当前配方):OFF");
            // The last line uses Append rather than AppendLine, so the explanation ends without a
            // trailing newline.
            desc.Append((v >> 10 & 1) == 1
                            ? "bit10(清除全部配方):ON"
                            : "bit10(清除全部配方):OFF");
            flagItem.Explanation = desc.ToString();
        }
        #endregion
    }

    public partial class VarOffsTab : ObjectOffsetTab<Var>
    {
        /// <summary>
        /// Supplies ObjectOffsetTab with the type tag and the element factory, so elements of an
        /// external-address table are parsed as Var.
        /// </summary>
        protected override string GetTypeName()
        {
            return "->Var";
        }

        protected override Var CreateObject()
        {
            return new Var();
        }
    }

}
