/*
 * Reads the system-segment record from a binary stream into a StructNode tree and attaches a
 * readable decoding of its main flag word. GenerateStructNode first calls the base implementation,
 * then reads the fields in a fixed order. Scalars are read inline, nested structures go through
 * ReadRelativeData with StartReadPosition and a factory, and the focus pen goes through
 * ReadBaseData. The reader returns the _flag item, which is passed to ExplainFlag. ExplainFlag
 * builds a multi-line text of bit states, hands the three-bit clock-source and orientation groups
 * to ExplainClockSource and ExplainDirect, and stores the text on that item.
 */
namespace FenviDor.Build.Common.Structs
{
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 系统段
    /// </summary>
    partial class SysSeg: StructBase
    {



        


        
        /// <summary>
        /// The reads follow the record's byte layout one after another, so inserting, removing or
        /// reordering a read changes where every later field is taken from.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            // Base setup runs before any field of this record is read.
            base.GenerateStructNode(reader, node,context);


            // The 32-bit _flag is read with its bit map as help text. The returned field item goes
            // straight to ExplainFlag, so the node also carries a decoding of the actual value.
            ExplainFlag(reader.ReadUInt32(node, "_flag", "_flag",
@"//bit0(背光节能)
//bit1(事件触发自动点亮背光)
//bit2(屏幕保护)
//bit3(退出屏保需要密码)
//bit4(屏保结束返回原窗口)
//bit5(报警蜂鸣区分等级)
//bit6(使用蜂鸣器)
//bit7(使用声音)
//bit8~10(时钟来源)-(0-内部时钟,1-外部装置)
//bit11(允许上传)
//bit12~14(显示方向)-(0-正常,1-90度垂直,2-270度垂直, 3-颠倒)
//bit15(公共窗口位置)-(0-在基本窗口之下,1-在基本窗口之上)
//bit16(禁用矢量字体边缘模糊)
//bit17(禁用矢量图形边缘模糊)
//bit18(试用期功能)
//bit19(允许反编译)
//bit20(调低亮度)
//bit21(单字组双字的字节排序)-(0-小端,1-大端)
//bit22(IP地址分配方式)-(0-动态,1-静态)
//bit27(开启FTP功能)//150730:
//bit28(使用打印机，即_prtDrv字段有效)//150723:
//bit29(工程的颜色模式)-(0-rgb,1-bgr)
//bit30(使用GPRS远程连接)
//bit31(使用下拉窗口)"));
            // Four 16-bit settings follow: backlight-saving time and screen-saver time in minutes,
            // the password level needed to leave the screen saver, and the beep time in
            // milliseconds.
            reader.ReadUInt16(node, "_bkLgtTm", "背光节能时间", "背光节能时间(单位分)");
            reader.ReadUInt16(node, "_scrSavTm", "屏幕保护时间", "屏幕保护时间(单位分)");
            reader.ReadUInt16(node, "_scrRetGrd", "屏保恢复时的密码等级", null);
            reader.ReadUInt16(node, "_beepTm", "蜂鸣时间", "蜂鸣时间(单位毫秒)");
            // Each ReadRelativeData call takes StartReadPosition and a factory, so the Var for
            // beep enable, audio enable and clock source is built as its own child structure
            // rather than read inline.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_beepCtr", "寄存器使能蜂鸣", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_audioCtr", "寄存器使能声音", "->Var");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Var(), "_clockSrc", "时钟来源寄存器", "->Var");

            // The initial, common and screen-saver window numbers are 32-bit, while the
            // brightness-reduction percentage and time that follow are one byte each.
            reader.ReadUInt32(node, "_initWinNo", "初始窗口号");
            reader.ReadUInt32(node, "_comWinNo", "公共窗口号");
            reader.ReadUInt32(node, "_scrSavWinNo", "屏保窗口号");
            reader.ReadByte(node, "_brightDownVal", "调低亮度的百分比");
            reader.ReadByte(node, "_brightDownTm", "调低亮度时间");
            reader.ReadUInt16(node, "_byteOrder", "高低字节顺序");

            // Five consecutive 32-bit values in the order IP, gateway, subnet mask, DNS1, DNS2;
            // _netAddrs2 further down has the same layout.
            reader.ReadUInt32Array(node, 5, "_netAddrs", "_netAddrs", "分别是IP,网关,子网掩码,DNS1,DNS2");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new PreUse(), "_use", "试用期", "->PreUse");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new MacInf(), "_init", "初始化宏", "->MacInf");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EncryptPassword(), "_upload", "上传密码", "->EncryptPassword");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EncryptPassword(), "_uncompile", "反编译密码", "->EncryptPassword");
            reader.ReadUInt16(node, "_scrollBarWidth", "系统滚动条宽度");
            reader.ReadByte(node, " _colorBits", "色深");
            reader.ReadByte(node, " _res2", "保留字段(填零)");

            reader.ReadUInt32(node, "_dropDownWinNo", "下拉窗口号");
            // _prtDrv is read whether or not bit 28 of _flag is set; per the help text, that bit
            // only says whether its contents apply.
            reader.ReadRelativeData(StartReadPosition, node, context, () => new PrtDrvPrm(), "_prtDrv", "打印机驱动", "->_prtDrv");
            // The FTP password is a fixed-length string of 16, read regardless of bit 27 of _flag.
            reader.ReadString(node, 16, "_ftpPswd", "_ftpPswd");

            reader.ReadRelativeData(StartReadPosition, node, context, () => new KeyMapTab(), "_keyMap", "键盘映射表", "->_keyMap");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new LogPrm(), "_log", "日志属性", "->_log");
            reader.ReadUInt32(node, "_mainWinNo", "主窗口号");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new EvtCurValLibFrm(), "_libCurVal", "当前值列表", "->_libCurVal");
            reader.ReadUInt32(node, "_lanIp", "LanIP");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Md5String(), "_download", "下载密码", "->_download");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new GlobCmpPrm(), "_globCmpPrm", "元件全局属性", "->_globCmpPrm");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new MailCtrl(), "_mail", "邮件属性（0表示不启用邮件功能）", "->_mail");
            // _focusPen goes through ReadBaseData, which takes no StartReadPosition, and its
            // description notes colour, width and line style.
            reader.ReadBaseData(node, context, () => new TPen(), "_focusPen", "焦点线条", "->TPen", "焦点线条（颜色，宽，线型）");
            // The help text of _flag2 lists the bits that mark _audio, _priorNetAccess and
            // _dropDownWinNo2 as present, and bit 23 for using the right-hand drop-down window.
            reader.ReadUInt32(node, "_flag2", "_flag2",
@"//bit0(禁止修改时钟)
        //bit2(Gif反色)
        //bit8(自动同步NTP时间到HMI)
        //bit11(_audio字段存在)
        //bit20(_priorNetAccess字段存在)
        //bit22(_dropDownWinNo2字段存在)
        //bit23(使用右侧下拉窗口)");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new RcpSeg(), "_rcp", "配方存储介质", "->_rcp");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new Md5String(), "_developer", "开发者密码", "->_developer");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new GlobHmiPrm(), "_globHmiPrm", "HMI全局属性", "->_globHmiPrm");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new AudioInf(), "_audio", "声音", "->_audio");
            // A second block of five 32-bit network values in the same IP, gateway, mask, DNS1,
            // DNS2 order as _netAddrs.
            reader.ReadUInt32Array(node, 5, "_netAddrs2", "_netAddrs2", "分别是IP,网关,子网掩码,DNS1,DNS2");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new UserAuthSetting(), "_set", "用户权限设置", "->_set");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new StrTab(), "_strTab", "字符串表", "->StrTab");
            reader.ReadUInt32(node, "_dropDownWinNo2", "右侧下拉窗口号");
            reader.ReadUInt32(node, "_variableTagCount", "使用的变量标签数量");
            reader.ReadRelativeData(StartReadPosition, node, context, () => new ProjectProtection(), "_protection", "工程保护", "->ProjectProtection");
            // The final single byte selects the preferred connection: 0 default Ethernet, 1
            // Ethernet, 2 2G, 4 Wi-Fi, 5 4G, as its description lists.
            reader.ReadByte(node, " _priorNetAccess", "首选连接方式:0-默认以太网;1-以太网;2-2G;4-Wifi;5-4G;");
        }

        /// <summary>
        /// Builds the explanation as a hex header followed by one line per decoded bit or bit
        /// group, in ascending bit order. Single bits print ON/OFF or their labelled 0/1 meaning.
        /// Bits 8-10 and 12-14 go to helpers because they hold small numbers rather than switches.
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new System.Text.StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Each test shifts the wanted bit down to position 0 and masks with 1. For example,
            // flag 0x00000005 prints ON for bit0 and bit2 and OFF for bit1.
            sb.AppendLine(((flag >> 0) & 0x01) == 1 ? "bit0(背光节能):ON" : "bit0(背光节能):OFF");
            sb.AppendLine(((flag >> 1) & 0x01) == 1 ? "bit1(事件触发自动点亮背光):ON" : "bit1(事件触发自动点亮背光):OFF");
            sb.AppendLine(((flag >> 2) & 0x01) == 1 ? "bit2(屏幕保护):ON" : "bit2(屏幕保护):OFF");
            sb.AppendLine(((flag >> 3) & 0x01) == 1 ? "bit3(退出屏保需要密码):ON" : "bit3(退出屏保需要密码):OFF");
            sb.AppendLine(((flag >> 4) & 0x01) == 1 ? "bit4(屏保结束返回原窗口):ON" : "bit4(屏保结束返回原窗口):OFF");
            sb.AppendLine(((flag >> 6) & 0x01) == 1 ? "bit6(使用蜂鸣器):ON" : "bit6(使用蜂鸣器):OFF");
            sb.AppendLine(((flag >> 7) & 0x01) == 1 ? "bit7(使用声音):ON" : "bit7(使用声音):OFF");
            // The clock-source group is inserted between bit7 and bit11 so the output stays in bit
            // order; the same holds for the orientation group below.
            ExplainClockSource(sb, flag);
            sb.AppendLine(((flag >> 11) & 0x01) == 1 ? "bit11(允许上传):ON" : "bit11(允许上传):OFF");
            ExplainDirect(sb, flag);
            sb.AppendLine(((flag >> 15) & 0x01) == 1 ? "bit15(公共窗口位置):1-在基本窗口之上" : "bit15(公共窗口位置):0-在基本窗口之下");
            sb.AppendLine(((flag >> 16) & 0x01) == 1 ? "bit16(禁用矢量字体边缘模糊):ON" : "bit16(禁用矢量字体边缘模糊):OFF");
            sb.AppendLine(((flag >> 17) & 0x01) == 1 ? "bit17(禁用矢量图形边缘模糊):ON" : "bit17(禁用矢量图形边缘模糊):OFF");
            sb.AppendLine(((flag >> 18) & 0x01) == 1 ? "bit18(试用期功能):ON" : "bit18(试用期功能):OFF");
            sb.AppendLine(((flag >> 19) & 0x01) == 1 ? "bit19(允许反编译):ON" : "bit19(允许反编译):OFF");
            sb.AppendLine(((flag >> 20) & 0x01) == 1 ? "bit20(调低亮度):ON" : "bit20(调低亮度):OFF");
            sb.AppendLine(((flag >> 21) & 0x01) == 1 ? "bit21(单字组双字的字节排序):1-大端" : "bit21(单字组双字的字节排序):0-小端");
            sb.AppendLine(((flag >> 22) & 0x01) == 1 ? "bit22(IP地址分配方式):1-静态" : "bit22(IP地址分配方式):0-动态");
            // Bits 24-26 report whether _mainWinNo and _log are valid and whether the global
            // keyboard map is used.
            sb.AppendLine(((flag >> 24) & 0x01) == 1 ? "bit24(主窗口_mainWinNo字段有效):1-有效" : "bit24(主窗口_mainWinNo字段有效):0-无效");
            sb.AppendLine(((flag >> 25) & 0x01) == 1 ? "bit25(日志属性_log字段有效):1-有效" : "bit25(日志属性_log字段有效):0-无效");
            sb.AppendLine(((flag >> 26) & 0x01) == 1 ? "bit26(使用全局键盘映射):1-使用" : "bit26(使用全局键盘映射):0-不使用");
            sb.AppendLine(((flag >> 27) & 0x01) == 1 ? "bit27开启FTP功能:1-使用" : "bit27开启FTP功能:0-不使用");
            sb.AppendLine(((flag >> 28) & 0x01) == 1 ? "bit28使用打印机:1-使用" : "bit28使用打印机:0-不使用");
            sb.AppendLine(((flag >> 29) & 0x01) == 1 ? "bit29(工程的颜色模式)-(1-bgr)" : "bit29(工程的颜色模式)-(0-rgb)");
            sb.AppendLine(((flag >> 30) & 0x01) == 1 ? "bit30(使用GPRS远程连接)-(1-使用)" : "bit30(使用GPRS远程连接)-(0-不使用)");
            // Stored on the same FieldItem that ReadUInt32 returned for _flag.
            flagItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Extracts bits 8-10 with a three-bit mask, so values 0-7 are possible. Only 0 (internal
        /// clock) and 1 (external device) are named; any other value prints as abnormal with the
        /// raw number. Example: flag 0x00000100 gives (0x100 &gt;&gt; 8) &amp; 7 = 1, the
        /// external-device line.
        /// </summary>
        private static void ExplainClockSource(StringBuilder sb, uint flag)
        {
            uint clockSource = ((flag >> 8) & 0x07);
            switch (clockSource)
            {
                case 0:
                    sb.AppendLine("bit8~10(时钟来源):0-内部时钟");
                    break;
                case 1:
                    sb.AppendLine("bit8~10(时钟来源):1-外部装置");
                    break;
                default:
                    sb.AppendLine("bit8~10(时钟来源):异常数据：" + clockSource);
                    break;
            }
        }

        /// <summary>
        /// Bits 12-14 give 0-7: 0 normal, 1 90-degree vertical, 2 270-degree vertical, 3 upside
        /// down, and 4-7 abnormal with the value appended. Example: flag 0x00002000 yields 2 and
        /// prints the 270-degree line; 0x00006000 yields 6 and an abnormal line.
        /// </summary>
        private static void ExplainDirect(StringBuilder sb, uint flag)
        {
            uint direct = ((flag >> 12) & 0x07);
            switch (direct)
            {
                case 0:
                    sb.AppendLine("bit12~14(显示方向):0-正常");
                    break;
                case 1:
                    sb.AppendLine("bit12~14(显示方向):1-90度垂直");
                    break;
                case 2:
                    sb.AppendLine("bit12~14(显示方向):2-270度垂直");
                    break;
                case 3:
                    sb.AppendLine("bit12~14(显示方向):3-颠倒");
                    break;
                default:
                    sb.AppendLine("bit12~14(显示方向):异常数据：" + direct);
                    break;
            }
        }
    }
}
