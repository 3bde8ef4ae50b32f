/*
 * Turns binary operation records, operation groups, operation parameters and picture-font entries
 * into a StructNode tree. Each field is read in on-disk order and gets a name and a description,
 * and bit fields also get a decoded explanation. Every GenerateStructNode follows one pattern: at
 * top level (empty parentId) it runs the base setup, and when nested it records the current stream
 * position as StartReadPosition. It then reads scalars in sequence and passes StartReadPosition to
 * ReadRelativeData for offset fields. The private Explain/ExplanFlag helpers run only at top level
 * and write one text line per bit group. OperOffsTab, TObjOffsTab and PicFontPrmLibFrmEx only
 * supply a type label and a factory to their generic base.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Torvoto.Annotations;
using FenviDor.Spy.Common.Util;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 操作条目
    /// 【注1】字功能的加、减、递加、递减、逻辑操作等选项，类型都设为0x103-运算，并设置bit16~19(运算符)。
    /// 【注2】执行时间非零表示字功能的递加或递减操作。
    /// 【注3】字操作的设置ASCII功能用设置常数表示，设置的字符内容填到_prm[0]中，无数据类型。//120111:
    /// </summary>
    public partial class Oper : StructBase
    {

        /// <summary>
        /// _flag
        ///  //bit0~15(类型)-
        ///         //(0x1-置ON,0x2-置OFF,0x3-切换,0x4-复位,0x5-ON脉冲,0x6-OFF脉冲)
        ///         //(0x101-设置,0x102-按位设置,0x103-运算)
        ///         //(0x201-切换窗口,0x202-关闭窗口,0x203-弹出窗口,0x204-返回上一窗口)
        ///         //(0x301-回车,0x302-退格,0x303-清除,0x304-取消,0x305-UCODE,0x306-
        ///             移动光标,0x307-选定文本,0x308-文本操作,0x309-映射键盘)//120109:
        ///         //(0x401-执行宏指令)
        ///         //(0x501-触控校准,0x502-清除事件,0x503-导入导出,0x504-保存屏幕截图)
        ///         //(0x601-打印)
        ///         //(0x701-数据传输) //120109:
        ///         //(0x801-下载配方,0x802-上传配方) //120708:
        /// 
        ///     //bit16~19(运算符)-(0-无,1-加,2-减,3-与,4-或,5-异或,6-非)
        ///     //bit20(按下立即执行)
        ///     //bit21(启用循环)
        ///     //bit22(启用到限转向)
        ///     //bit24~27(功能参数)-//120109:移动光标,选定文本,文本操作,映射键盘,导
        /// 入导出,屏幕截图等功能类型的参数
        /// //【移动光标】1-上移,2-下移,3-,...以此类推
        /// //【选定文本】1-开始选定,2-结束选定
        ///         //【文本操作】1-复制,2-剪切,3-粘贴
        ///         //【映射键盘】1-向前,2-向后,3-,...以此类推
        ///         //【导入导出】1-导入工程,2-导出工程,3-导入配方,4-导出配方
        ///         //【屏幕截图】1-USB1,2-USB2,3-SD卡
        /// //bit29(地址名称 / 动作名称 / 信息名称 字段存在)
        /// </summary>

        /// <summary>
        /// _obj
        /// 目标变量->Var
        /// </summary>

        /// <summary>
        /// _prm
        /// 操作参数->Var[]
        /// _prm[0]:
        /// 【1】位功能：脉冲宽(无符号,单位百毫秒)
        /// 【2】字功能：设置常数值,加数减数,数字位(无符号),逻辑操作数(无符号),
        /// 【3】窗口功能：窗口号(无符号),
        /// 【4】执行宏指令：宏指令ID号(无符号), UID(常数)//120708:ID改成UID
        /// 【5】键盘UNICODE：UNICODE编码(无符号),
        /// 【6】打印：放大倍数(无符号)【注】1表示0.1倍,10表示1倍,
        /// 【7】数据传输：传输寄存器个数(无符号),
        /// 【8】配方传输：配方库条目编号(无符号)//120708:
        /// _prm[1]:
        /// 【1】字功能：下限值,
        /// 【2】数据传输：源地址,
        /// 【3】配方传输：PLC地址//120708:
        /// _prm[2]:
        /// 【1】字功能：上限值,
        /// 【2】数据传输：目的地址,
        /// 【3】配方传输：通知位地址//120708:
        /// </summary>

        /// <summary>
        /// _delayTm
        /// 迟滞时间(单位百毫秒)
        /// </summary>

        /// <summary>
        /// _exeTm
        /// 执行时间(单位百毫秒),非零值表示递加递减运算方式
        /// </summary>

        /// <summary>
        /// _prtPrm
        /// //bit0(打印颜色)-(OFF单色,ON彩色)
        ///         //bit4(打印纸张)-(OFF-当前页开始,ON-下页开始)
        ///         //bit5(打印方向)-(OFF-水平,ON-垂直)
        ///         //bit6(自动走纸)
        ///         //bit16(打印文本)
        ///         //bit17(打印表针)
        ///         //bit18(打印趋势图)
        ///         //bit19(打印所有位图)
        ///         //bit20(打印所有向量图)
        ///         //bit21(打印背景颜色)
        /// 
        /// </summary>

        /// <summary>
        /// _actionName
        /// 动作名称字符串编号
        /// </summary>

        /// <summary>
        /// _addrName
        /// 地址名称字符串编号
        /// </summary>

        /// <summary>
        /// _infoName
        /// 信息名称字符串编号
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Running ordinal for relative fields: each ReadRelativeData call takes the current
            // value and then increments it, so _obj gets 0 and _prm[0], _prm[1] and _prm[2] get 1,
            // 2 and 3. Inserting a relative field in the middle shifts every later ordinal.
            var i = 0;
            // An empty parentId marks a top-level read, which runs the base setup and attaches the
            // long description. A non-empty parentId means the record is read inside another one,
            // so only the start position is captured and no explanations are built below.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
                node.Description =
                    "操作条目\r\n【注1】字功能的加、减、递加、递减、逻辑操作等选项，类型都设为0x103-运算，并设置bit16~19(运算符)。\r\n【注2】执行时间非零表示字功能的递加或递减操作。\r\n【注3】字操作的设置ASCII功能用设置常数表示，设置的字符内容填到_prm[0]中，无数据类型。//120111:";
            }
            else
            {
                // The position before _flag is where this record begins; every ReadRelativeData
                // call below is given it as its base, so it must be set before any field is read.
                StartReadPosition = reader.BaseStream.Position;
            }

            // Fields are consumed strictly one after another, so the sequence of Read calls in
            // this method is the record layout and must not be reordered. The returned item keeps
            // the raw 32-bit value for ExplainFlag.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                                             "\t\t\t//bit0~15(类型)-\r\n" +
                                             "//(0x1-置ON,0x2-置OFF,0x3-切换,0x4-复位,0x5-ON脉冲,0x6-OFF脉冲)\r\n" +
                                             "\t\t\t\t//(0x101-设置,0x102-按位设置,0x103-运算)\r\n" +
                                             "\t\t\t\t//(0x201-切换窗口,0x202-关闭窗口,0x203-弹出窗口,0x204-返回上一窗口)\r\n" +
                                             "\t\t\t\t//(0x301-回车,0x302-退格,0x303-清除,0x304-取消,0x305-UCODE,0x306-\r\n" +
                                             "\t\t\t\t\t移动光标,0x307-选定文本,0x308-文本操作,0x309-映射键盘)//120109:\r\n" +
                                             "\t\t\t\t//(0x401-执行宏指令)\r\n" +
                                             "\t\t\t\t//(0x501-触控校准,0x502-清除事件,0x503-导入导出,0x504-保存屏幕截图)\r\n" +
                                             "\t\t\t\t//(0x601-打印)\r\n" +
                                             "\t\t\t\t//(0x701-数据传输) //120109:\r\n" +
                                             "\t\t\t\t//(0x801-下载配方,0x802-上传配方) //120708:\r\n" +
                                             "\r\n" +
                                             "\t\t\t//bit16~19(运算符)-(0-无,1-加,2-减,3-与,4-或,5-异或,6-非)\r\n" +
                                             "\t\t\t//bit20(按下立即执行)\r\n" +
                                             "\t\t\t//bit21(启用循环)\r\n" +
                                             "\t\t\t//bit22(启用到限转向)\r\n" +
                                             "\t\t\t//bit24~27(功能参数)-//120109:移动光标,选定文本,文本操作,映射键盘,导\r\n" +
                                             "入导出,屏幕截图等功能类型的参数\r\n" +
                                             "//【移动光标】1-上移,2-下移,3-,...以此类推\r\n" +
                                             "//【选定文本】1-开始选定,2-结束选定\r\n" +
                                             "\t\t\t\t//【文本操作】1-复制,2-剪切,3-粘贴\r\n" +
                                             "\t\t\t\t//【映射键盘】1-向前,2-向后,3-,...以此类推\r\n" +
                                             "\t\t\t\t//【导入导出】1-导入工程,2-导出工程,3-导入配方,4-导出配方\r\n" +
                                             "\t\t\t\t//【屏幕截图】1-USB1,2-USB2,3-SD卡\r\n" +
                                             "            //bit29(地址名称 / 动作名称 / 信息名称 字段存在)",
                                             null, parentId, false, false);
            // Decoding happens only at top level, the same condition under which the node
            // description is set.
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }

            // _obj and the three _prm entries are each read through ReadRelativeData with
            // StartReadPosition as the base and a factory that creates a fresh Var. Their meaning
            // depends on the type in bits 0~15 of _flag, as the description strings list per
            // function.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_obj",
                                    "目标变量", "->Var", null, null, parentId, i++);

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[0]",
                                    "操作参数0", "->Var[]",
                                    "\t\t\t\t【1】位功能：脉冲宽(无符号,单位百毫秒)\r\n" +
                                    "\t\t\t\t【2】字功能：设置常数值,加数减数,数字位(无符号),逻辑操作数(无符号),\r\n" +
                                    "\t\t\t\t【3】窗口功能：窗口号(无符号),\r\n" +
                                    "【4】执行宏指令：宏指令ID号(无符号), UID(常数)//120708:ID改成UID\r\n" +
                                    "【5】键盘UNICODE：UNICODE编码(无符号),\r\n" +
                                    "【6】打印：放大倍数(无符号)【注】1表示0.1倍,10表示1倍,\r\n" +
                                    "【7】数据传输：传输寄存器个数(无符号),\r\n" + "【8】配方传输：配方库条目编号(无符号)//120708:", null,
                                    parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[1]",
                                    "操作参数1", "->Var[]", "【1】字功能：下限值,\r\n" +
                                               "【2】数据传输：源地址,\r\n" +
                                               "【3】配方传输：PLC地址//120708:", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[2]",
                                    "操作参数2", "->Var[]", "【1】字功能：上限值,\r\n" +
                                               "【2】数据传输：目的地址,\r\n" +
                                               "【3】配方传输：通知位地址//120708:", null, parentId, i++);

            // Both times are plain 32-bit counts in units of 100 ms. Per the description, a
            // non-zero _exeTm turns an arithmetic word operation into a stepping increment or
            // decrement.
            reader.ReadUInt32(node, "_delayTm", "迟滞时间", "迟滞时间(单位百毫秒)", null, parentId, false, false);
            reader.ReadUInt32(node, "_exeTm", "执行时间", "执行时间(单位百毫秒),非零值表示递加递减运算方式", null, parentId, false, false);
            // Kept as an item so that ExplainPrtPrm can decode the print bits after the read.
            var prtItem = reader.ReadUInt32(node, "_prtPrm", "打印参数",
                                            "/bit0(打印颜色)-(OFF单色,ON彩色)\r\n" +
                                            "\t\t\t\t\t//bit4(打印纸张)-(OFF-当前页开始,ON-下页开始)\r\n" +
                                            "\t\t\t\t\t//bit5(打印方向)-(OFF-水平,ON-垂直)\r\n" +
                                            "\t\t\t\t\t//bit6(自动走纸)\r\n" +
                                            "\t\t\t\t\t//bit16(打印文本)\r\n" +
                                            "\t\t\t\t\t//bit17(打印表针)\r\n" +
                                            "\t\t\t\t\t//bit18(打印趋势图)\r\n" +
                                            "\t\t\t\t\t//bit19(打印所有位图)\r\n" +
                                            "\t\t\t\t\t//bit20(打印所有向量图)\r\n" +
                                            "\t\t\t\t\t//bit21(打印背景颜色)",
                                            null, parentId, false, false);

            if (string.IsNullOrEmpty(parentId))
            {
                ExplainPrtPrm(prtItem);
            }
            

            // The three string numbers are the last three 32-bit fields of the record and are read
            // here every time, in the order action, address, info.
            reader.ReadUInt32(node, "_actionName", "动作名称字符串编号", "动作名称字符串编号", null, parentId, false, false);
            reader.ReadUInt32(node, "_addrName", "地址名称字符串编号", "地址名称字符串编号", null, parentId, false, false);
            reader.ReadUInt32(node, "_infoName", "信息名称字符串编号", "信息名称字符串编号", null, parentId, false, false);
        }

        /// <summary>
        /// Builds the flag explanation as the hex value, then the type (bits 0~15), the operator
        /// (bits 16~19), the switches in bits 20~22 and the function parameter (bits 24~27).
        /// Example: 0x00130103 gives type 0x103 (运算), operator 3 (与), bit20 ON, bits 21 and 22 OFF,
        /// and no parameter line.
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;

            var fSb = new StringBuilder();
            fSb.Append("flag:");
            fSb.AppendLine(flag.GetHexStr());
            // Type and operator are decoded separately because they occupy independent bit ranges
            // of the same word.
            ExplainType(fSb, flag);
            ExplainOperator(fSb, flag);
            // Each switch is moved down to bit 0 and masked with 1, so only that bit decides ON or
            // OFF. For 0x00130103, the shift by 20 gives 0x1, so bit20 is ON.
            fSb.AppendLine(((flag >> 20) & 0x01) == 1 ? "bit20(按下立即执行):ON" : "bit20(按下立即执行):OFF");
            fSb.AppendLine(((flag >> 21) & 0x01) == 1 ? "bit21(启用循环):ON" : "bit21(启用循环):OFF");
            fSb.AppendLine(((flag >> 22) & 0x01) == 1 ? "bit22(启用到限转向):ON" : "bit22(启用到限转向):OFF");
            // ExplainFunparam writes with Append rather than AppendLine, so when it adds a line
            // the text has no trailing newline. For types without a parameter, the text ends after
            // the bit22 line.
            ExplainFunparam(fSb, flag);


            // The finished text is attached to the field item that GenerateStructNode read.
            flagItem.Explanation = fSb.ToString();
        }

        /// <summary>
        /// Maps the low 16 bits to the type names listed for _flag. 0x1~0x6 are bit functions,
        /// 0x101~0x103 word functions, 0x2xx window, 0x3xx keyboard, 0x401 macro, 0x5xx system,
        /// 0x601 print, 0x701 data transfer and 0x8xx recipe.
        /// </summary>
        private static void ExplainType(StringBuilder sb, uint flag)
        {
            // Masking with 0xFFFF drops the operator, switch and parameter bits. For example,
            // 0x03000306 yields 0x306.
            var type = flag & 0xFFFF;
            switch (type)
            {
                case 0x1:
                    sb.AppendLine("bit0~15(类型):0x1-置ON");
                    break;
                case 0x2:
                    sb.AppendLine("bit0~15(类型):0x2-置OFF");
                    break;
                case 0x3:
                    sb.AppendLine("bit0~15(类型):0x3-切换");
                    break;
                case 0x4:
                    sb.AppendLine("bit0~15(类型):0x4-复位");
                    break;
                case 0x5:
                    sb.AppendLine("bit0~15(类型):0x5-ON脉冲");
                    break;
                case 0x6:
                    sb.AppendLine("bit0~15(类型):0x6-OFF脉冲");
                    break;
                case 0x101:
                    sb.AppendLine("bit0~15(类型):0x101-设置");
                    break;
                case 0x102:
                    sb.AppendLine("bit0~15(类型):0x102-按位设置");
                    break;
                case 0x103:
                    sb.AppendLine("bit0~15(类型):0x103-运算");
                    break;
                case 0x201:
                    sb.AppendLine("bit0~15(类型):0x201-切换窗口");
                    break;
                case 0x202:
                    sb.AppendLine("bit0~15(类型):0x202-关闭窗口");
                    break;
                case 0x203:
                    sb.AppendLine("bit0~15(类型):0x203-弹出窗口");
                    break;
                case 0x204:
                    sb.AppendLine("bit0~15(类型):0x204-返回上一窗口");
                    break;
                case 0x301:
                    sb.AppendLine("bit0~15(类型):0x301-回车");
                    break;
                case 0x302:
                    sb.AppendLine("bit0~15(类型):0x302-退格");
                    break;
                case 0x303:
                    sb.AppendLine("bit0~15(类型):0x303-清除");
                    break;
                case 0x304:
                    sb.AppendLine("bit0~15(类型):0x304-取消");
                    break;
                case 0x305:
                    sb.AppendLine("bit0~15(类型):0x305-UCODE");
                    break;
                case 0x306:
                    sb.AppendLine("bit0~15(类型):0x306-移动光标");
                    break;
                case 0x307:
                    sb.AppendLine("bit0~15(类型):0x307-选定文本");
                    break;
                case 0x308:
                    sb.AppendLine("bit0~15(类型):0x308-文本操作");
                    break;
                case 0x309:
                    sb.AppendLine("bit0~15(类型):0x309-映射键盘");
                    break;
                case 0x401:
                    sb.AppendLine("bit0~15(类型):0x401-执行宏指令");
                    break;
                case 0x501:
                    sb.AppendLine("bit0~15(类型):0x501-触控校准");
                    break;
                case 0x502:
                    sb.AppendLine("bit0~15(类型):0x502-清除事件");
                    break;
                case 0x503:
                    sb.AppendLine("bit0~15(类型):0x503-导入导出");
                    break;
                case 0x504:
                    sb.AppendLine("bit0~15(类型):0x504-保存屏幕截图");
                    break;
                case 0x601:
                    sb.AppendLine("bit0~15(类型):0x601-打印");
                    break;
                case 0x701:
                    sb.AppendLine("bit0~15(类型):0x701-数据传输");
                    break;
                case 0x801:
                    sb.AppendLine("bit0~15(类型):0x801-下载配方");
                    break;
                case 0x802:
                    sb.AppendLine("bit0~15(类型):0x802-上传配方");
                    break;
                // A value outside the table is still reported, in decimal after the 异常数据 label,
                // instead of failing. For example, 0x105 is written as 261.
                default:
                    sb.AppendLine("bit0~15(类型):异常数据：" + type);
                    break;
            }
        }

        /// <summary>
        /// Decodes the 4-bit operator. Per the class note, word add, subtract, stepping and logic
        /// options all use type 0x103 and carry their operator here.
        /// </summary>
        private static void ExplainOperator(StringBuilder sb, uint flag)
        {
            // Shifting by 16 and masking with 0x0F gives 0..15. Values 0~6 have names, and 7~15
            // fall to the default line.
            var o = (flag >> 16) & 0x0F;
            switch (o)
            {
                case 0:
                    sb.AppendLine("bit16~19(运算符):0-无");
                    break;
                case 1:
                    sb.AppendLine("bit16~19(运算符):1-加");
                    break;
                case 2:
                    sb.AppendLine("bit16~19(运算符):2-减");
                    break;
                case 3:
                    sb.AppendLine("bit16~19(运算符):3-与");
                    break;
                case 4:
                    sb.AppendLine("bit16~19(运算符):4-或");
                    break;
                case 5:
                    sb.AppendLine("bit16~19(运算符):5-异或");
                    break;
                case 6:
                    sb.AppendLine("bit16~19(运算符):6-非");
                    break;
                default:
                    sb.AppendLine("bit16~19(运算符):异常数据：" + o);
                    break;
            }
        }

        /// <summary>
        /// Adds the bits 24~27 parameter, interpreted per type: cursor move (0x306), text selection
        /// (0x307), text operation (0x308), keyboard mapping (0x309), import/export (0x503) and
        /// screenshot target (0x504). Every other type has no case and adds nothing.
        /// </summary>
        private static void ExplainFunparam(StringBuilder sb, uint flag)
        {
            var type = flag & 0xFFFF;
            // p ranges 0..15. For example, flag 0x03000306 gives type 0x306 and p = 3, which is
            // written as 左移.
            var p = (flag >> 24) & 0x0F;
            // Within each handled type, a parameter of 0 or any unnamed value produces the 数据异常
            // line with the number appended.
            switch (type)
            {
                // The cursor-move names cover 1~8 here, more than the _flag description spells out
                // (1 and 2).
                case 0x306:
                    switch (p)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【移动光标】:1-上移");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【移动光标】:2-下移");
                            break;
                        case 3:
                            sb.Append("bit24~27(功能参数)-【移动光标】:3-左移");
                            break;
                        case 4:
                            sb.Append("bit24~27(功能参数)-【移动光标】:4-右移");
                            break;
                        case 5:
                            sb.Append("bit24~27(功能参数)-【移动光标】:5-行首");
                            break;
                        case 6:
                            sb.Append("bit24~27(功能参数)-【移动光标】:6-行尾");
                            break;
                        case 7:
                            sb.Append("bit24~27(功能参数)-【移动光标】:7-首位");
                            break;
                        case 8:
                            sb.Append("bit24~27(功能参数)-【移动光标】:8-尾位");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【移动光标】数据异常:" + p);
                            break;
                    }
                    break;
                case 0x307:
                    switch (p)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【选定文本】:1-开始选定");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【选定文本】:2-结束选定");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【选定文本】数据异常:" + p);
                            break;
                    }
                    break;
                case 0x308:
                    switch (p)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【文本操作】:1-复制");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【文本操作】:2-剪切");
                            break;
                        case 3:
                            sb.Append("bit24~27(功能参数)-【文本操作】:3-粘贴");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【文本操作】数据异常:" + p);
                            break;
                    }
                    break;
                case 0x309:
                    switch (p)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【映射键盘】:1-向前");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【映射键盘】:2-向后");
                            break;
                        case 3:
                            sb.Append("bit24~27(功能参数)-【映射键盘】:3-向上");
                            break;
                        case 4:
                            sb.Append("bit24~27(功能参数)-【映射键盘】:4-向下");
                            break;
                        case 5:
                            sb.Append("bit24~27(功能参数)-【映射键盘】:5-取消");
                            break;
                        case 6:
                            sb.Append("bit24~27(功能参数)-【映射键盘】:6-回车");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【映射键盘】数据异常:" + p);
                            break;
                    }
                    break;
                case 0x503:
                    switch (p)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【导入导出】:1-导入工程");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【导入导出】:2-导出工程");
                            break;
                        case 3:
                            sb.Append("bit24~27(功能参数)-【导入导出】:3-导入配方");
                            break;
                        case 4:
                            sb.Append("bit24~27(功能参数)-【导入导出】:4-导出配方");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【导入导出】数据异常:" + p);
                            break;
                    }
                    break;
                case 0x504:
                    switch (p)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【屏幕截图】:1-USB1");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【屏幕截图】:2-USB2");
                            break;
                        case 3:
                            sb.Append("bit24~27(功能参数)-【屏幕截图】:3-SD卡");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【屏幕截图】数据异常:" + p);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Decodes the print word into one line per documented bit: colour (0), paper (4),
        /// direction (5), auto feed (6) and the content switches 16~21. Example: 0x00010021 gives
        /// bit0 ON 彩色, bit4 OFF, bit5 ON 垂直, bit6 OFF, bit16 ON and bits 17~21 OFF.
        /// </summary>
        private static void ExplainPrtPrm(FieldItem<uint> prtItem)
        {
            var prt = prtItem.Value;
            var pSb = new StringBuilder();
            pSb.Append("prtPrm:");
            pSb.AppendLine(prt.GetHexStr());
            // Bit0 needs no shift; masking with 0x0001 leaves 0 or 1, so comparing to 1 is enough.
            pSb.AppendLine((prt & 0x0001) == 1 ? "bit0(打印颜色):ON彩色" : "bit0(打印颜色):OFF单色");
            pSb.AppendLine(((prt >> 4) & 0x01) == 1 ? "bit4(打印纸张):ON-下页开始" : "bit4(打印纸张):OFF-当前页开始");
            pSb.AppendLine(((prt >> 5) & 0x01) == 1 ? "bit5(打印方向):ON-垂直" : "bit5(打印方向):OFF-水平");
            pSb.AppendLine(((prt >> 6) & 0x01) == 1 ? "bit6(自动走纸):ON" : "bit6(自动走纸):OFF");
            pSb.AppendLine(((prt >> 16) & 0x01) == 1 ? "bit16(打印文本):ON" : "bit16(打印文本):OFF");
            pSb.AppendLine(((prt >> 17) & 0x01) == 1 ? "bit17(打印表针):ON" : "bit17(打印表针):OFF");
            pSb.AppendLine(((prt >> 18) & 0x01) == 1 ? "bit18(打印趋势图):ON" : "bit18(打印趋势图):OFF");
            pSb.AppendLine(((prt >> 19) & 0x01) == 1 ? "bit19(打印所有位图):ON" : "bit19(打印所有位图):OFF");
            pSb.AppendLine(((prt >> 20) & 0x01) == 1 ? "bit20(打印所有向量图):ON" : "bit20(打印所有向量图):OFF");
            // Uses Append, so the explanation ends without a newline.
            pSb.Append(((prt >> 21) & 0x01) == 1 ? "bit21(打印背景颜色):ON" : "bit21(打印背景颜色):OFF");

            prtItem.Explanation = pSb.ToString();
        }
    }

    /// <summary>
    /// 操作组对象
    /// 【注】操作组可用于组合广域的多个操作。
    /// </summary>
    public partial class OperGrps : StructBase
    {
        /// <summary>
        /// _ops
        /// ->OperOffsTab
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Same top-level/nested split as Oper, so StartReadPosition is set before the single
            // relative field is read.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            // _ops is read through an OperOffsTab whose entry type is Oper. Its ordinal is fixed
            // at 0 because it is the only relative field of this record.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new OperOffsTab(), "_ops",
                                    "_ops", "->OperOffsTab",
                                    null, null, parentId, 0);
        }
    }

    /// <summary>
    /// Oper的对象偏移表
    /// </summary>
    public partial class OperOffsTab : ObjectOffsetTab<Oper>
    {
        /// <summary>
        /// Label for the entries of this table; it names the entry type, Oper.
        /// </summary>
        protected override string GetTypeName()
        {
            return "->Oper";
        }

        /// <summary>
        /// Factory hook for ObjectOffsetTab&lt;Oper&gt;. It returns a new Oper on every call, so
        /// objects created through it do not share StartReadPosition or other instance state.
        /// </summary>
        protected override Oper CreateObject()
        {
            return new Oper();
        }
    }

    public partial class OperPrm : StructBase
    {

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Numbers the three relative fields in read order: _opStr 0, _snd 1, _datInf 2.
            var i = 0;
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            // The 32-bit flag holds the confirmation, logging, password-window and focus switches
            // listed in its description; bit8 is documented as marking the widget and address name
            // fields present.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                                             "//bit0 (操作前确认)\r\n" +
                                             "//bit1 (记录操作员操作)\r\n" +
                                             "//bit4 (自动弹出密码窗口)\r\n" +
                                             "//bit5 (键盘焦点始终无效)\r\n" +
                                             "//bit6 (条件使能不符时键盘焦点无效)\r\n" +
                                             "//bit7 (条件使能不符时使用灰阶效果)\r\n" +
                                             "//bit8 (_widgetName和_addrName字段存在)\r\n",
                                             null, parentId, false, false);
            if (string.IsNullOrEmpty(parentId))
            {
                // The flag is decoded only at top level.
                ExplanFlag(flagItem);
            }

            // Three 16-bit times in units of 100 ms, followed by a 16-bit reserved word. _res is
            // still read so the stream advances past its 2 bytes to _opStr.
            reader.ReadUInt16(node, "_minPressTm", "最小按压时间", "最小按压时间(单位百毫秒)", parentId, false);
            reader.ReadUInt16(node, "_waitConfirmTm", "确认等待时间", "确认等待时间(单位百毫秒)", parentId, false);
            reader.ReadUInt16(node, "_minOperTm", "操作最小间隔", "操作最小间隔(单位百毫秒)", parentId, false);
            reader.ReadUInt16(node, "_res", "保留", "保留", parentId, false);

            // _opStr and _snd are relative fields resolved from StartReadPosition. Per its
            // description, a zero _snd means no sound is played.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TStr(),
                                    "_opStr", "字符串", "->TStr", "字符串", null, parentId, i++);
            reader.ReadRelativeData(StartReadPosition, node, context, () => new SndInf(),
                                    "_snd", "播放声音", "->SndInf",
                                    "播放声音(填零表示不使用)", null, parentId, i++);
            // Four 32-bit string numbers follow in this exact order: widget, action, address,
            // info.
            reader.ReadUInt32(node, "_widgeName", "元件名称字符串编号", "元件名称字符串编号", null, parentId, false, false);
            reader.ReadUInt32(node, "_actionName", "动作名称字符串编号", "动作名称字符串编号", null, parentId, false, false);
            reader.ReadUInt32(node, "_addrName", "地址名称字符串编号", "地址名称字符串编号", null, parentId, false, false);
            reader.ReadUInt32(node, "_infoName", "信息名称字符串编号", "信息名称字符串编号", null, parentId, false, false);
            // _datInf points to a TObjOffsTab, whose entries are created as EvtDatInf.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new TObjOffsTab(),
                                    "_datInf", "_datInf", "->TObjOffsTab", null, null, parentId, i++);
        }

        /// <summary>
        /// Decodes only bit0 and bit1; the other documented bits (4~8) appear only inside the hex
        /// value on the first line. Example: flag 0x3 gives both ON.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            var fSb = new StringBuilder();
            fSb.Append("flag:");
            fSb.AppendLine(flag.GetHexStr());
            fSb.AppendLine((flag & 0x01) == 1 ? "bit0 (操作前确认):ON" : "bit0 (操作前确认):OFF");
            // The last line uses Append, so the explanation ends without a newline.
            fSb.Append((flag >> 1 & 0x01) == 1 ? "bit1 (记录操作员操作):ON" : "bit1 (记录操作员操作):OFF");

            fieldItem.Explanation = fSb.ToString();
        }
    }

    /// <summary>
    /// Evtdatinf的对象偏移表
    /// </summary>
    public partial class TObjOffsTab : ObjectOffsetTab<EvtDatInf>
    {
        protected override string GetTypeName()
        {
            return "->EvtDatInf";
        }

        protected override EvtDatInf CreateObject()
        {
            return new EvtDatInf();
        }
    }

    public partial class PicFontPrm : StructBase
    {





        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // Reads a picture-font glyph: a flag whose bits 8~13 give bits per pixel, then width,
            // height, the pixel bytes behind a relative offset, and finally a UInt16 array of font
            // info.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
            }
            else
            {
                StartReadPosition = reader.BaseStream.Position;
            }

            // The flag item is needed even when nested, because its value sizes _data below.
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "//bit0()\r\n" +
                                                                     "//bit8~13(像素位数nBits)//120104:\r\n", null,
                                             parentId, true, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            // Width and height are kept as items because both enter the length of _data.
            var wdItem = reader.ReadUInt16(node, "_wd", "宽度", null, parentId, true);
            var htItem = reader.ReadUInt16(node, "_ht", "高度", null, parentId, true);
            // Masking with 0x3F00 and shifting by 8 keeps bits 8~13, so nBits is 0..63. ExplanFlag
            // reads the same six bits with GetBits(8, 6), so the two places must agree.
            var nBits = ((flagItem.Value & 0x3F00) >> 8);
            // Row length is rounded up to whole bytes before multiplying by the height. With wd
            // 10, nBits 1 and ht 16: (10*1+7)/8 = 2 bytes per row, 32 bytes in all. With nBits 0
            // the length is 0.
            var dataLen = Convert.ToInt32((((wdItem.Value * nBits) + 7) / 8) * htItem.Value);
            // The delegate reads dataLen raw bytes into the node that ReadRelativeData passes as
            // t. The child id is built from parentId with ordinal 0 in the "{0}.{1}" form.
            var nodeData = reader.ReadRelativeData(StartReadPosition, node, context,
                                                            (t => reader.ReadBytes(t, dataLen, "_data",
                                                                                   "_data", null,
                                                                                   CommonUtil.GenerateNewParentId(parentId, 0, "{0}.{1}"))), "_data",
                                                            "图片数据", "->Byte[]",null,null,parentId);
            // At top level the _data node is tagged StructNodeType.BinaryData.
            if (string.IsNullOrEmpty(parentId))
            {
                nodeData.NodeType = StructNodeType.BinaryData;
            }

            // _infs is read from the stream position after the _data offset field, with
            // InfosLength elements of 16 bits.
            reader.ReadUInt16Array(node, InfosLength, "_infs", "字体的相关信息", null, parentId);
        }

        /// <summary>
        /// Writes the hex flag and the pixel depth. For example, 0x0800 shows a depth of 8.
        /// </summary>
        private static void ExplanFlag(FieldItem<uint> fieldItem)
        {
            var flag = fieldItem.Value;

            var fSb = new StringBuilder();
            fSb.Append("flag:");
            fSb.AppendLine(flag.GetHexStr());
            fSb.Append("bit8~13(像素位数nBits):");
            fSb.AppendLine(flag.GetBits(startPosition: 8, count: 6)
                               .ToString(CultureInfo.InvariantCulture));
            fieldItem.Explanation = fSb.ToString();
        }
    }

    /// <summary>
    /// 图片字库偏移表
    /// </summary>
    public partial class PicFontPrmLibFrmEx : LibFrmEx<PicFontPrm, PicFtId>
    {

        /// <summary>
        /// Hooks for LibFrmEx: PicFontPrm is the entry type and PicFtId the id type, each with its
        /// label and factory.
        /// </summary>
        protected override string GetTypeName()
        {
            return "->PicFontPrm";
        }

        protected override PicFontPrm CreateObject()
        {
            return new PicFontPrm();
        }

        protected override string GetIDTypeName()
        {
            return "->PicFtId";
        }

        protected override PicFtId CreateIDObject()
        {
            return new PicFtId();
        }

        /// <summary>
        /// 8 equals the four UInt16 fields PicFtId reads (_flag, _ch, _size, _id) at 2 bytes each;
        /// a change to PicFtId's layout changes this size.
        /// </summary>
        protected override uint GetIdSize()
        {
            return 8;
        }
    }

    public partial class PicFtId : StructBase, IComparable<PicFtId>, IComparable
    {
        /// <summary>
        /// _flag
        /// //bit0(斜体)
        ///         //bit1(粗体)
        ///         //bit2(下划线)
        ///         //bit8~15(横向缩放值)-(范围25-200)
        /// </summary>


        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context,
                                                string parentId)
        {
            // At top level the base setup runs and the description is set. Nested reads go
            // straight to the fields, since this method has no relative fields that would need
            // StartReadPosition.
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context);
                node.Description = "图片字体库的条目ID";
            }
            // 16-bit flag with style bits 0~2 and the horizontal scale in bits 8~15 (documented
            // range 25~200).
            var flagItem = reader.ReadUInt16(node, "_flag", "_flag",
                                             "//bit0(斜体)\r\n" + "//bit1(粗体)\r\n" + "//bit2(下划线)\r\n" +
                                             "//bit8~15(横向缩放值)-(范围25-200)", parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplanFlag(flagItem);
            }
            var chItem = reader.ReadUInt16(node, "_ch", "字符编码", null, parentId, false);
            if (string.IsNullOrEmpty(parentId))
            {
                // Shows the code as a one-character string by casting the UInt16 straight to a
                // UTF-16 char. For example, 0x41 becomes "A".
                chItem.Explanation = new string((char)chItem.Value, 1);
            }

            // Size and font type code close the 8-byte entry.
            reader.ReadUInt16(node, "_size", "字号", null, parentId, false);
            reader.ReadUInt16(node, "_id", "字体类型码", null, parentId, false);
        }

        /// <summary>
        /// Decodes style bits 0, 1, 2 and 7, then the scale. Example: 0x6402 gives bit1 (粗体) ON,
        /// bits 0, 2 and 7 OFF, and scale 0x64 = 100.
        /// </summary>
        private static void ExplanFlag(FieldItem<ushort> fieldItem)
        {
            var flag = fieldItem.Value;

            var fSb = new StringBuilder();
            fSb.Append("flag:");
            fSb.AppendLine(flag.GetHexStr());
            fSb.AppendLine((flag & 0x0001) == 1 ? "bit0(斜体):ON" : "bit0(斜体):OFF");
            fSb.AppendLine((flag >> 1 & 0x0001) == 1 ? "bit1(粗体):ON" : "bit1(粗体):OFF");
            fSb.AppendLine((flag >> 2 & 0x0001) == 1 ? "bit2(下划线):ON" : "bit2(下划线):OFF");
            // Bit7 is decoded here even though the field description lists only bits 0~2 and 8~15.
            fSb.AppendLine((flag >> 7 & 0x0001) == 1 ? "bit7(自定义编码):ON" : "bit7(自定义编码):OFF");
            fSb.Append("bit8~15(横向缩放值):");
            // GetBits(8, 8) takes the whole high byte, so the shown scale can be anything from 0
            // to 255, whatever the documented range.
            fSb.AppendLine(flag.GetBits(startPosition: 8, count: 8)
                               .ToString(CultureInfo.InvariantCulture));

            fieldItem.Explanation = fSb.ToString();
        }



    }
}
