/*
 * Reads a G-code editor component record field by field, in the exact order of its binary layout.
 * Flag and size words and a six-entry window array are read directly; rectangle, brush, pen and
 * font records go through ReadBaseData; the remaining members are relative references resolved
 * against the record's start position. A running counter numbers every nested record as a child
 * id, so inserting, removing or reordering a call shifts the ids of all later children as well as
 * the bytes they consume.
 */
using System;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 类名        TCmpGcodeEdit
    /// 简介        G代码编辑组件
    /// </summary>
    public partial class TCmpGcodeEdit : StructBase
    {









        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            var count = 0;
            // A nested read skips the base method and takes the current stream position as the
            // start for relative offsets; the relative reads further down depend on this being set
            // first.
            if (string.IsNullOrEmpty(parentId))
                base.GenerateStructNode(reader, node, context, null);
            else
                StartReadPosition = reader.BaseStream.Position;

            // The fourth and fifth arguments are passed positionally as null and parentId, the
            // same parentId that other calls pass by name.
            reader.ReadUInt32(node, "_flag", "bit0(可触控触发输入) bit1(可条件触发输入) bit2(显示行号)",
                "bit0(可触控触发输入) bit1(可条件触发输入) bit2(显示行号)", null, parentId);
            // ReadBaseData is not given StartReadPosition, unlike ReadRelativeData below; _rt
            // takes child id 0 and the four brush, pen and font records that follow take 1 to 4.
            reader.ReadBaseData(node, context, () => new Rect(), "_rt", "区域", "->Rect", "区域", null, parentId, count++);
            reader.ReadUInt32(node, "_brwsWd", "滚动条宽度", "滚动条宽度", null, parentId);
            // Reads six consecutive uint values; that count of 6 decides where _bkGrd begins in
            // the stream.
            reader.ReadUInt32Array(node, 6, "_sysWinNo", "模板窗口[0]打开,[1]另存,[2]提示保存", "模板窗口[0]打开,[1]另存,[2]提示保存", parentId: parentId);
            reader.ReadBaseData(node, context, () => new TBrush(), "_bkGrd", "编辑器背景色", "->TBrush", "编辑器背景色", null, parentId, count++);
            reader.ReadBaseData(node, context, () => new TBrush(), "_editRow", "编辑行背景色", "->TBrush", "编辑行背景色", null, parentId, count++);
            reader.ReadBaseData(node, context, () => new TPen(), "_frmPen", "外框线", "->TPen", "外框线", null, parentId, count++);
            reader.ReadBaseData(node, context, () => new TFont(), "_ft", "显示字体", "->TFont", "显示字体", null, parentId, count++);
            // Relative references start at child id 5 with _trig and run through _download at id
            // 9.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondTrig(), "_trig", "触发输入条件", "->CondTrig", "触发输入条件", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyBdCtr(), "_key", "键盘设置", "->KeyBdCtr", "键盘设置", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new InputFile(), "_inFile", "打开文件(不使用模板窗口)",
                "->InputFile", "打开文件(不使用模板窗口)", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Db2Csv(), "_outFile", "另存文件(不使用模板窗口)",
                "->Db2Csv", "另存文件(不使用模板窗口)", parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new DownloadGcode(), "_download", "下载G代码",
                "->DownloadGcode", "下载G代码", parentId: parentId, currentId: count++);
            // The six _operFile entries take ids 10 to 15 and pass null for their fourth label
            // argument.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_operFile[0]", "新建",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_operFile[1]", "保存",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_operFile[2]", "打开",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_operFile[3]", "另存",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_operFile[4]", "空置",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_operFile[5]", "空置",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_filename", "文件名称输出(不含路径)",
                "->Var", "文件名称输出(不含路径)", parentId: parentId, currentId: count++);
            // _filename above is id 16; the three _rank entries are 17 to 19, leaving _dspCtrl as
            // the last child with id 20.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_rank[0]", "当前行",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_rank[1]", "当前列",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_rank[2]", "总行数",
                "->Var", null, parentId: parentId, currentId: count++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new CondCtrl(), "_dspCtrl", "显现控制", "->CondCtrl",
                "显现控制", parentId: parentId, currentId: count++);
        }
    }
}
