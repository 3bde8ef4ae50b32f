using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数据变量
    /// </summary>
    class Var : StructBase
    {
        //bit0~7(结构体的DWORD数)-(1表示不使用该结构,一般为2 [数据为常数且类型为double时,该字段为3],使用变量站号或地址索引时,分别加1)(n)
        //bit8(使能)-(ON-表示有效)
        //bit9(寄存器)-(ON-表示寄存器变量)
        //bit10(使用变量站号)
        //bit11(使用地址索引)
        //bit12~bit15(数据类型)-(0-无类型,1-有符号数,2-无符号数,3-单精浮点,4-双精浮点)
        //bit16~21(整数类型位宽)-(单个整数类型的位数)
        //bit22~26(起始位偏移)
        public uint _flag;

        /// <summary>
        /// 寄存器ID号或者常数值
        /// 附加变量站号寄存器ID或地址索引寄存器ID
        /// 
        /// </summary>
        public UInt32[] _val;

        /// <summary>
        /// Reads one Var: the flag word first, then a _val array whose length comes from the flag's
        /// low byte, then attaches explanations and search hints to the values.
        /// </summary>
        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context)
        {
            base.GenerateStructNode(reader, node, context);

            node.Description = "数据变量(常数或寄存器变量)\r\n【注1】_flag(bit0~7) 结构体的DWORD数=n+1。\r\n【注2】数组_val用于存储常数数据(bit9为OFF时)或寄存器ID号(bit9为ON时)。\r\n【注3】bit9为OFF(即常数)时。数据类型为4(即双精度)时，n为2，double常数存在_val[0]和_val[1]中，其他数据类型时，n为1。\r\nbit9为ON(即寄存器)时。n为(bit10)+ (bit11)+1。\r\n【注4】bit16~19是整数单位类型的字节数，如16位有符号数为2，32位无符号数为4。浮点类型可忽略之。\r\n【注5】当数据为字节数组时，\r\n如字符串常量 ，或宏指令UID 等等，\r\n这种常数数组的情况，数据类型设为“0-无类型”，数组内容填到“UINT32 _val[n]”字段，并调整“_flag(bit0~7) 结构体的DWORD数”字段，使得“DWORD数=n+1”。\r\n例如，字设定元件，执行设置字符串，内容为“0123456789abcdef”共16字节（4个DWORD，即n为4），则“_flag(bit0~7)”应设为5，且字符串内容按小端写入_val。\r\n若数据长度不是4的倍数，则用零字节对齐。\r\n例如，设置内容为14字节，仍占4个DWORD，低地址的14字节填有效数据，高地址的两个字节填零。";

            //_flag	4	结构体标志
            var flagField = reader.ReadUInt32(node, "_flag", "_flag", "// bit0~7(结构体的DWORD数)-(1表示不使用该结构,一般为2 [数据为常\r\n\t\t\t\t数且类型为double时,该字段为3],使用变量站号或地址索引时,分别加1)\r\n//bit8(使能)-(ON-表示有效)\r\n//bit9(寄存器)-(ON-表示寄存器变量)\r\n//bit10(使用变量站号)\r\n//bit11(使用地址索引)\r\n//bit12~bit15(数据类型)-(0-无类型,1-有符号数,2-无符号数,3-单精浮点,4-双精浮点)\r\n//bit16~21(整数类型位宽)-(单个整数类型的位数)\r\n//bit22~26(起始位偏移)\r\n");
            ExplainFlag(flagField);

            // The low byte holds the struct's DWORD count including _flag itself, so _val gets one
            // fewer; a register with station and index (n=3) gives a low byte of 4. A low byte of
            // 0 yields -1, since 0u - 1u wraps to uint.MaxValue and Convert.ToInt32 of that throws
            // OverflowException.
            int count = Convert.ToInt32((flagField.Value & 255u) - 1u);
            //_val	n*4	寄存器ID号或者常数值
            var values = reader.ReadUInt32Array(node, count, "_val", "_val", "寄存器ID号或者常数值,附加变量站号寄存器ID或地址索引寄存器ID");
            // values can come back null, so every explainer below is skipped in that case.
            if (values != null)
            {
                // The three explainers share this list; ExplainString and ExplanValue both write
                // items[0].Explanation, and only one of them runs because one needs data type 0
                // and the other a non-zero type.
                List<FieldItem<uint>> items = values.ToList();
                ExplainString(items, flagField.Value);
                InitSearchInfo(items, flagField.Value);
                ExplanValue(items, flagField.Value);
            }
        }

        /// <summary>
        /// Builds the readable breakdown of every documented bit range of _flag; bit widths here
        /// (8, 1, 4, 6, 5) must match the masks 255, 1, 15, 63, 31.
        /// </summary>
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            uint flag = flagItem.Value;
            StringBuilder sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(UsefulExtension.GetHexStr(flag));
            sb.AppendLine("bit0~7(结构体的DWORD数):" + (flag & 255u));
            sb.AppendLine((flag >> 8 & 1u) == 1u ? "bit8(使能):有效" : "bit8(使能):无效");
            sb.AppendLine((flag >> 9 & 1u) == 1u ? "bit9(寄存器):ON-寄存器变量" : "bit9(寄存器):OFF-非寄存器变量");
            sb.AppendLine((flag >> 10 & 1u) == 1u ? "bit10(使用变量站号):ON" : "bit10(使用变量站号):OFF");
            sb.AppendLine((flag >> 11 & 1u) == 1u ? "bit11(使用地址索引):ON" : "bit11(使用地址索引):OFF");
            ExplainDataType(sb, flag);
            sb.AppendLine("bit16~21(整数类型位宽)-(单个整数类型的位数):" + (flag >> 16 & 63u));
            sb.Append("bit22~26(起始位偏移)为:" + (flag >> 22 & 31u));
            flagItem.Explanation = sb.ToString();
        }

        /// <summary>
        /// Bits 12~15 allow 0..15, but only 0..4 have names; the rest are reported as abnormal with
        /// the raw number.
        /// </summary>
        private static void ExplainDataType(StringBuilder sb, uint flag)
        {
            uint dataType = flag >> 12 & 15u;
            switch (dataType)
            {
                case 0:
                    sb.AppendLine("bit12~bit15(数据类型):0-无类型");
                    break;
                case 1:
                    sb.AppendLine("bit12~bit15(数据类型):1-有符号数");
                    break;
                case 2:
                    sb.AppendLine("bit12~bit15(数据类型):2-无符号数数");
                    break;
                case 3:
                    sb.AppendLine("bit12~bit15(数据类型):3-单精浮点");
                    break;
                case 4:
                    sb.AppendLine("bit12~bit15(数据类型):4-双精浮点");
                    break;
                default:
                    sb.AppendLine("bit12~bit15(数据类型)_数据异常" + dataType);
                    break;
            }
        }

        /// <summary>
        /// Untyped data (type 0) is a raw byte array such as a string or UID, so the bytes are
        /// shown under several interpretations and the engineer picks the meaningful one.
        /// </summary>
        private static void ExplainString(IList<FieldItem<uint>> fieldItems, uint flag)
        {
            if ((flag >> 12 & 15u) != 0u)
            {
                return;
            }
            if (fieldItems == null)
            {
                throw new ArgumentNullException("fieldItems");
            }
            if (fieldItems.Count <= 0)
            {
                return;
            }

            // The word array is flattened to bytes in machine order, which is little-endian on
            // .NET Framework, matching the file's little-endian packing.
            byte[] bytes = new byte[fieldItems.Count * 4];
            byte[] swapped = new byte[fieldItems.Count * 4];
            uint[] values = new uint[fieldItems.Count];
            for (int i = 0; i < fieldItems.Count; i++)
            {
                values[i] = fieldItems[i].Value;
            }
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);

            StringBuilder sb = new StringBuilder();
            sb.Append("CodePage:");
            sb.AppendLine(Encoding.Default.GetString(bytes));
            // Swaps each byte pair; the length is always a multiple of 4, so i + 1 never runs past
            // the end.
            for (int i = 0; i < bytes.Length; i += 2)
            {
                swapped[i] = bytes[i + 1];
                swapped[i + 1] = bytes[i];
            }
            sb.Append("CodePage(交换高低字节):");
            sb.AppendLine(Encoding.Default.GetString(swapped));
            sb.Append("Unicode:");
            sb.AppendLine(Encoding.Unicode.GetString(bytes));
            // Only exactly four words (16 bytes) are tried as a GUID, since the Guid constructor
            // needs 16 bytes.
            if (bytes.Length == 16)
            {
                sb.Append("GUID:");
                sb.AppendLine(new Guid(bytes).ToString());
            }
            // A single word is also shown as an IPv4-style address.
            if (fieldItems.Count == 1)
            {
                sb.Append("IP:");
                sb.AppendLine(UsefulExtension.GetIpStr(fieldItems[0].Value));
            }
            fieldItems[0].Explanation = sb.ToString();
        }

        /// <summary>
        /// Only signed (1) and single float (3) get a value line; unsigned, double and unknown
        /// types return without setting an explanation.
        /// </summary>
        private static void ExplanValue(IList<FieldItem<uint>> fieldItems, uint flag)
        {
            if ((flag >> 12 & 15u) == 0u)
            {
                return;
            }
            if (fieldItems == null)
            {
                throw new ArgumentNullException("fieldItems");
            }
            if (fieldItems.Count <= 0)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("对应的值为:");
            switch (flag >> 12 & 15u)
            {
                case 1:
                    // Reinterprets the raw bits as a signed 32-bit value, e.g. 0xFFFFFFFF shows as
                    // -1.
                    sb.Append((int)fieldItems[0].Value);
                    break;
                case 3:
                    sb.Append(UintToFloat(fieldItems[0].Value));
                    break;
                default:
                    return;
            }
            fieldItems[0].Explanation = sb.ToString();
        }

        /// <summary>
        /// Constants with exactly one word get a recipe-type search hint on that value; register
        /// variables get a register search hint on every word, including the station and index
        /// register IDs.
        /// </summary>
        private static void InitSearchInfo(IList<FieldItem<uint>> fieldItems, uint flag)
        {
            if ((flag >> 9 & 1u) != 1u)
            {
                if (fieldItems == null)
                {
                    throw new ArgumentNullException("fieldItems");
                }
                if (fieldItems.Count != 1)
                {
                    return;
                }
                FieldItem<uint> item = fieldItems[0];
                item.SearchInfos.Add(new SearchInfo<uint>(SearchType.Rcp, item.Value));
                return;
            }

            if (fieldItems == null)
            {
                throw new ArgumentNullException("fieldItems");
            }
            if (fieldItems.Count <= 0)
            {
                return;
            }
            foreach (FieldItem<uint> item in fieldItems)
            {
                item.SearchInfos.Add(new SearchInfo<uint>(SearchType.Register, item.Value));
            }
        }

        /// <summary>
        /// Converts IEEE single bits by hand: mantissa with the hidden bit (none for a zero
        /// exponent, which is scaled as exponent 1), scaled by 2^(exponent-127-23).
        /// Example: 0x3F800000 gives exponent 127 and mantissa 0x800000,
        /// halved 23 times to 1.0. Both signed zeros return 0.
        /// </summary>
        private static float UintToFloat(uint value)
        {
            // Without this, a zero value would take the hidden-bit path and come out as 2^-126
            // instead of 0.
            if ((value & 0x7FFFFFFFu) == 0u)
            {
                return 0f;
            }
            byte sign = (byte)(value >> 31);
            ushort exponent = (ushort)((value & 0x7F800000u) >> 23);
            float result = (int)((value & 0x7FFFFFu) + (exponent == 0 ? 0u : 0x800000u));
            if (exponent == 0) exponent = 1;
            if (exponent - 127 < 23)
            {
                for (int i = 0; i < 23 - exponent + 127; i++)
                {
                    result /= 2f;
                }
            }
            else
            {
                for (int i = 0; i < exponent - 127 - 23; i++)
                {
                    result *= 2f;
                }
            }
            if (sign == 1)
            {
                result = -result;
            }
            return result;
        }
    }
}
