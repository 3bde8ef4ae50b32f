/*
 * Decodes one binary operation entry into a StructNode tree, reading its fields in the fixed order
 * of the binary layout. An operation can be setting a bit, changing a word, switching windows,
 * running a macro or printing. GenerateStructNode reads each value through the BinaryReader and
 * attaches it to the node. It passes the two packed words, the flag and the print parameters, to
 * static Explain helpers that turn their bit fields into readable text on the returned FieldItem.
 * ExplainFlag calls ExplainType, ExplainOperator and ExplainFunparam, which all append to one
 * StringBuilder, so their call order is the line order of the explanation. OperOffsTab creates
 * these entries, and OperGrps reaches them through it.
 */
using System.IO;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    internal class Oper : StructBase
    {
        /// <summary>
        /// Sizes _prm for the three operation parameters that GenerateStructNode reads as _prm[0],
        /// _prm[1] and _prm[2].
        /// </summary>
        public Oper()
        {
            _prm = new Var[3];
        }

        /// <summary>
        /// Packed flag word, as decoded by ExplainFlag: bits 0–15 hold the operation type code,
        /// bits 16–19 an operator, bits 20–22 single switches and bits 24–27 a parameter specific
        /// to the type.
        /// </summary>
        public uint _flag;
        /// <summary>
        /// Target variable of the operation; in the layout it is reached through ReadRelativeData
        /// with StartReadPosition as origin rather than read inline.
        /// </summary>
        public Var _obj;
        /// <summary>
        /// Three operation parameters whose meaning depends on the type: for word functions _prm[1]
        /// and _prm[2] are the lower and upper limits, and for data transfer they are the source
        /// and destination addresses.
        /// </summary>
        public Var[] _prm;
        /// <summary>
        /// Delay in units of 100 ms, so a stored 5 means 500 ms.
        /// </summary>
        public uint _delayTm;
        /// <summary>
        /// Execution time in units of 100 ms; according to the field description, a non-zero value
        /// selects stepwise increment or decrement for word operations.
        /// </summary>
        public uint _exeTm;
        /// <summary>
        /// Packed print options decoded by ExplainPrtPrm: colour, starting page, orientation, paper
        /// feed and which kinds of content to print.
        /// </summary>
        public uint _prtPrm;

        /// <summary>
        /// Reads the entry fields in their binary order, so reordering the calls below shifts every
        /// later field. The base call runs first, before any field is read, and the relative reads
        /// all use StartReadPosition as their origin.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);
            // The description notes that add, subtract, increment, decrement and logic options all
            // use type 0x103 with the operator in bits 16–19. It also notes that setting ASCII
            // text is written as a constant, with the text in _prm[0].
            node.Description =
                "操作条目\r\n【注1】字功能的加、减、递加、递减、逻辑操作等选项，类型都设为0x103-运算，并设置bit16~19(运算符)。" +
                "\r\n【注2】执行时间非零表示字功能的递加或递减操作。" +
                "\r\n【注3】字操作的设置ASCII功能用设置常数表示，设置的字符内容填到_prm[0]中，无数据类型。//120111:";

            var flagItem = reader.ReadUInt32(node, "_flag", "_flag", "\t\t\t//bit0~15(类型)-\r\n" +
                                                                     "//(0x1-置ON,0x2-置OFF,0x3-切换,0x4-复位,0x5-ON脉冲,0x6-OFF脉冲)\r\n" +
                                                                     "\t\t\t\t//(0x101-设置,0x102-按位设置,0x103-运算)\r\n" +
                                                                     "\t\t\t\t//(0x201-切换窗口,0x202-关闭窗口,0x203-弹出窗口,0x204-返回上一窗口)\r\n" +
                                                                     "\t\t\t\t//(0x301-回车,0x302-退格,0x303-清除,0x304-取消,0x305-UCODE,0x306-" +
                                                                     "\r\n\t\t\t\t\t移动光标,0x307-选定文本,0x308-文本操作,0x309-映射键盘)//120109:" +
                                                                     "\r\n\t\t\t\t//(0x401-执行宏指令)" +
                                                                     "\r\n\t\t\t\t//(0x501-触控校准,0x502-清除事件,0x503-导入导出,0x504-保存屏幕截图)" +
                                                                     "\r\n\t\t\t\t//(0x601-打印)" +
                                                                     "\r\n\t\t\t\t//(0x701-数据传输) //120109:" +
                                                                     "\r\n\t\t\t\t//(0x801-下载配方,0x802-上传配方) //120708:" +
                                                                     "\r\n\r\n" +
                                                                     "\t\t\t//bit16~19(运算符)-(0-无,1-加,2-减,3-与,4-或,5-异或,6-非)\r\n" +
                                                                     "\t\t\t//bit20(按下立即执行)\r\n" +
                                                                     "\t\t\t//bit21(启用循环)\r\n" +
                                                                     "\t\t\t//bit22(启用到限转向)\r\n" +
                                                                     "\t\t\t//bit24~27(功能参数)-//120109:移动光标,选定文本,文本操作,映射键盘,导" +
                                                                     "\r\n入导出,屏幕截图等功能类型的参数\r\n" +
                                                                     "//【移动光标】1-上移,2-下移,3-,...以此类推\r\n" +
                                                                     "//【选定文本】1-开始选定,2-结束选定\r\n" +
                                                                     "\t\t\t\t//【文本操作】1-复制,2-剪切,3-粘贴\r\n" +
                                                                     "\t\t\t\t//【映射键盘】1-向前,2-向后,3-,...以此类推\r\n" +
                                                                     "\t\t\t\t//【导入导出】1-导入工程,2-导出工程,3-导入配方,4-导出配方\r\n" +
                                                                     "\t\t\t\t//【屏幕截图】1-USB1,2-USB2,3-SD卡");
            // Attaches the bit breakdown to the flag item; ExplainFlag uses only the value just
            // read and never touches the reader, so the stream position is unchanged.
            ExplainFlag(flagItem);

            // The target and the three parameters are each resolved from StartReadPosition, and
            // the factory builds a fresh Var for each one, so every reference gets its own child
            // object.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_obj", "目标变量", "->Var");

            // The meaning of _prm[0] depends on the type: pulse width for bit actions, a constant
            // or addend for word actions, a window number, a macro UID, a Unicode code, a print
            // scale (1 means 0.1×, 10 means 1×), a register count or a recipe entry number.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[0]", "操作参数", "->Var[]", "\t\t\t\t" +
                                                                                                                     "【1】位功能：脉冲宽(无符号,单位百毫秒)\r\n\t\t\t\t" +
                                                                                                                     "【2】字功能：设置常数值,加数减数,数字位(无符号),逻辑操作数(无符号)," +
                                                                                                                     "\r\n\t\t\t\t" +
                                                                                                                     "【3】窗口功能：窗口号(无符号)," +
                                                                                                                     "\r\n【4】执行宏指令：宏指令ID号(无符号), UID(常数)//120708:ID改成UID" +
                                                                                                                     "\r\n【5】键盘UNICODE：UNICODE编码(无符号)," +
                                                                                                                     "\r\n【6】打印：放大倍数(无符号)【注】1表示0.1倍,10表示1倍," +
                                                                                                                     "\r\n【7】数据传输：传输寄存器个数(无符号)," +
                                                                                                                     "\r\n【8】配方传输：配方库条目编号(无符号)//120708:");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[1]", "操作参数", "->Var[]",
                                    "【1】字功能：下限值,\r\n【2】数据传输：源地址,\r\n【3】配方传输：PLC地址//120708:");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_prm[2]", "操作参数", "->Var[]",
                                    "【1】字功能：上限值,\r\n【2】数据传输：目的地址,\r\n【3】配方传输：通知位地址//120708:");

            // After the three references, reading resumes with inline 32-bit values: the delay and
            // the execution time, both in 100 ms units.
            reader.ReadUInt32(node, "_delayTm", "迟滞时间", "迟滞时间(单位百毫秒)");

            reader.ReadUInt32(node, "_exeTm", "执行时间", "执行时间(单位百毫秒),非零值表示递加递减运算方式");

            // The print parameter word is the last field of the entry; its description lists bits
            // 0, 4–6 and 16–21, which are the same bits that ExplainPrtPrm decodes.
            var prtItem = reader.ReadUInt32(node, "_prtPrm", "打印参数", "/bit0(打印颜色)-(OFF单色,ON彩色)\r\n\t\t\t\t\t" +
                                                                     "//bit4(打印纸张)-(OFF-当前页开始,ON-下页开始)\r\n\t\t\t\t\t" +
                                                                     "//bit5(打印方向)-(OFF-水平,ON-垂直)\r\n\t\t\t\t\t" +
                                                                     "//bit6(自动走纸)\r\n\t\t\t\t\t" +
                                                                     "//bit16(打印文本)\r\n\t\t\t\t\t" +
                                                                     "//bit17(打印表针)\r\n\t\t\t\t\t" +
                                                                     "//bit18(打印趋势图)\r\n\t\t\t\t\t" +
                                                                     "//bit19(打印所有位图)\r\n\t\t\t\t\t" +
                                                                     "//bit20(打印所有向量图)\r\n\t\t\t\t\t" +
                                                                     "//bit21(打印背景颜色)");
            ExplainPrtPrm(prtItem);
        }

        /// <summary>
        /// Builds a multi-line explanation: a hex header, then the type, the operator, the three
        /// switches in bits 20–22, and the function parameter if the type has one. Example:
        /// 0x02110306 gives type 0x306 (move cursor), operator 1 (add), bit20 ON, bits 21 and 22
        /// OFF, and parameter 2 (move down).
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());

            ExplainType(sb, flag);
            ExplainOperator(sb, flag);

            // The shift binds tighter than &, so (flag >> 20 & 1) isolates bit 20 before it is
            // compared with 1.
            sb.AppendLine((flag >> 20 & 1) == 1 ? "bit20(按下立即执行):ON" : "bit20(按下立即执行):OFF");
            sb.AppendLine((flag >> 21 & 1) == 1 ? "bit21(启用循环):ON" : "bit21(启用循环):OFF");
            sb.AppendLine((flag >> 22 & 1) == 1 ? "bit22(启用到限转向):ON" : "bit22(启用到限转向):OFF");

            // This text is appended last, and with Append rather than AppendLine. When the type
            // has a parameter, the explanation therefore ends without a trailing newline;
            // otherwise it ends after the bit 22 line.
            ExplainFunparam(sb, flag);

            flagItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Maps the low 16 bits to a type name. The high byte groups the codes: 0x0xx bit actions,
        /// 0x1xx word actions, 0x2xx windows, 0x3xx keyboard, 0x4xx macro, 0x5xx calibration,
        /// events, import/export and screenshots, 0x6xx print, 0x7xx data transfer and 0x8xx
        /// recipes.
        /// </summary>
        private static void ExplainType(StringBuilder sb, uint flag)
        {
            switch (flag & 0xffff)
            {
                case 0x01:
                    sb.AppendLine("bit0~15(类型):0x1-置ON");
                    break;
                case 0x02:
                    sb.AppendLine("bit0~15(类型):0x2-置OFF");
                    break;
                case 0x03:
                    sb.AppendLine("bit0~15(类型):0x3-切换");
                    break;
                case 0x04:
                    sb.AppendLine("bit0~15(类型):0x4-复位");
                    break;
                case 0x05:
                    sb.AppendLine("bit0~15(类型):0x5-ON脉冲");
                    break;
                case 0x06:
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
                // Any other code is reported as abnormal data, and the value is appended in
                // decimal, so 0x105 appears as 261.
                default:
                    sb.AppendLine("bit0~15(类型):异常数据：" + (flag & 0xffff));
                    break;
            }
        }

        /// <summary>
        /// Reads the 4-bit operator field in bits 16–19, so values 0–15 are possible; 0–6 have
        /// names and 7–15 fall to the default branch. Example: flag 0x00030103 yields 3 (AND).
        /// </summary>
        private static void ExplainOperator(StringBuilder sb, uint flag)
        {
            var value = (flag >> 16) & 0x0f;
            switch (value)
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
                    sb.AppendLine("bit16~19(运算符):异常数据：" + value);
                    break;
            }
        }

        /// <summary>
        /// Bits 24–27 carry meaning for only six types (0x306–0x309, 0x503 and 0x504). The outer
        /// switch has no default, so nothing is appended for any other type. Each inner switch
        /// takes the nibble with (flag &gt;&gt; 24) &amp; 0x0f, giving a value of 0–15, and 0
        /// always lands in the inner default.
        /// </summary>
        private static void ExplainFunparam(StringBuilder sb, uint flag)
        {
            switch (flag & 0xffff)
            {
                case 0x306: // bit24~27(功能参数)-【移动光标】:光标移动方式
                    switch ((flag >> 24) & 0x0f)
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
                            sb.Append("bit24~27(功能参数)-【移动光标】数据异常:" + ((flag >> 24) & 0x0f));
                            break;
                    }
                    break;
                case 0x307: // bit24~27(功能参数)-【选定文本】
                    switch ((flag >> 24) & 0x0f)
                    {
                        case 1:
                            sb.Append("bit24~27(功能参数)-【选定文本】:1-开始选定");
                            break;
                        case 2:
                            sb.Append("bit24~27(功能参数)-【选定文本】:2-结束选定");
                            break;
                        default:
                            sb.Append("bit24~27(功能参数)-【选定文本】数据异常:" + ((flag >> 24) & 0x0f));
                            break;
                    }
                    break;
                case 0x308: // bit24~27(功能参数)-【文本操作】:文本操作
                    switch ((flag >> 24) & 0x0f)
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
                            sb.Append("bit24~27(功能参数)-【文本操作】数据异常:" + ((flag >> 24) & 0x0f));
                            break;
                    }
                    break;
                case 0x309: // bit24~27(功能参数)-【映射键盘】:映射方式
                    switch ((flag >> 24) & 0x0f)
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
                            sb.Append("bit24~27(功能参数)-【映射键盘】数据异常:" + ((flag >> 24) & 0x0f));
                            break;
                    }
                    break;
                case 0x503: // bit24~27(功能参数)-【导入导出】:导入导出类型
                    switch ((flag >> 24) & 0x0f)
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
                            sb.Append("bit24~27(功能参数)-【导入导出】数据异常:" + ((flag >> 24) & 0x0f));
                            break;
                    }
                    break;
                case 0x504: // bit24~27(功能参数)-【屏幕截图】:截图存储类型
                    switch ((flag >> 24) & 0x0f)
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
                            sb.Append("bit24~27(功能参数)-【屏幕截图】数据异常:" + ((flag >> 24) & 0x0f));
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Explains the print parameter word: a hex header, then one ON/OFF line for each of bits
        /// 0, 4, 5, 6 and 16–21, while other bits are ignored. Example: 0x00030001 shows colour ON,
        /// print text ON and print needle ON, with everything else OFF.
        /// </summary>
        private static void ExplainPrtPrm(FieldItem<uint> prtItem)
        {
            var prtPrm = prtItem.Value;
            var sb = new StringBuilder();
            sb.Append("prtPrm:");
            sb.AppendLine(prtPrm.GetHexStr());

            sb.AppendLine((prtPrm & 1) == 1 ? "bit0(打印颜色):ON彩色" : "bit0(打印颜色):OFF单色");
            sb.AppendLine((prtPrm >> 4 & 1) == 1 ? "bit4(打印纸张):ON-下页开始" : "bit4(打印纸张):OFF-当前页开始");
            sb.AppendLine((prtPrm >> 5 & 1) == 1 ? "bit5(打印方向):ON-垂直" : "bit5(打印方向):OFF-水平");
            sb.AppendLine((prtPrm >> 6 & 1) == 1 ? "bit6(自动走纸):ON" : "bit6(自动走纸):OFF");
            sb.AppendLine((prtPrm >> 16 & 1) == 1 ? "bit16(打印文本):ON" : "bit16(打印文本):OFF");
            sb.AppendLine((prtPrm >> 17 & 1) == 1 ? "bit17(打印表针):ON" : "bit17(打印表针):OFF");
            sb.AppendLine((prtPrm >> 18 & 1) == 1 ? "bit18(打印趋势图):ON" : "bit18(打印趋势图):OFF");
            sb.AppendLine((prtPrm >> 19 & 1) == 1 ? "bit19(打印所有位图):ON" : "bit19(打印所有位图):OFF");
            sb.AppendLine((prtPrm >> 20 & 1) == 1 ? "bit20(打印所有向量图):ON" : "bit20(打印所有向量图):OFF");
            // The last line uses Append, so this explanation has no trailing newline either.
            sb.Append((prtPrm >> 21 & 1) == 1 ? "bit21(打印背景颜色):ON" : "bit21(打印背景颜色):OFF");

            prtItem.Explanation = sb.ToString();
        }
    }
}
