/*
 * Decodes a data variable, which is either a constant or a register reference: a 32-bit flag whose
 * low byte is the struct's DWORD count, followed by count minus one 32-bit _val words. For a
 * top-level read, the flag is explained bit by bit, the _val words are annotated as text or as a
 * signed or float value, and search info is added: Rcp for a single constant word, Register for
 * each register word. VarLibFrm builds one Var per library ID, labelled "寄存器_" plus the ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 数据变量(常数或寄存器变量)
    /// </summary>
    public partial class Var : StructBase
    {
        /// <summary>
        /// 标志字，内容依寄存器变量或整数常数变量而异
        /// </summary>

        /// <summary>
        /// 存放常数数据或寄存器ID号
        /// </summary>

        public override void GenerateStructNode(BinaryReader reader, StructNode node, GenerateContext context, string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                base.GenerateStructNode(reader, node, context, null);
                node.Description = @"数据变量(常数或寄存器变量)
【注1】_flag(bit0~7) 结构体的DWORD数=n+1。
【注2】数组_val用于存储常数数据(bit9为OFF时)或寄存器ID号(bit9为ON时)。
【注3】bit9为OFF(即常数)时。数据类型为4(即双精度)时，n为2，double常数存在_val[0]和_val[1]中，其他数据类型时，n为1。
bit9为ON(即寄存器)时。n为(bit10)+ (bit11)+1。
【注4】bit16~19是整数单位类型的字节数，如16位有符号数为2，32位无符号数为4。浮点类型可忽略之。
【注5】当数据为字节数组时，
如字符串常量 ，或宏指令UID 等等，
这种常数数组的情况，数据类型设为“0-无类型”，数组内容填到“UINT32 _val[n]”字段，并调整“_flag(bit0~7) 结构体的DWORD数”字段，使得“DWORD数=n+1”。
例如，字设定元件，执行设置字符串，内容为“0123456789abcdef”共16字节（4个DWORD，即n为4），则“_flag(bit0~7)”应设为5，且字符串内容按小端写入_val。
若数据长度不是4的倍数，则用零字节对齐。
例如，设置内容为14字节，仍占4个DWORD，低地址的14字节填有效数据，高地址的两个字节填零。";
            }
            var flagItem = reader.ReadUInt32(node, "_flag", "_flag",
                @"// bit0~7(结构体的DWORD数)-(1表示不使用该结构,一般为2 [数据为常
				数且类型为double时,该字段为3],使用变量站号或地址索引时,分别加1)
//bit8(使能)-(ON-表示有效)
//bit9(寄存器)-(ON-表示寄存器变量)
//bit10(使用变量站号)
//bit11(使用地址索引)
//bit12~bit15(数据类型)-(0-无类型,1-有符号数,2-无符号数,3-单精浮点,4-双精浮点)
//bit16~21(整数类型位宽)-(单个整数类型的位数)
//bit22~26(起始位偏移)
", null, parentId, true, false);
            if (string.IsNullOrEmpty(parentId))
            {
                ExplainFlag(flagItem);
            }
            //bit(0~7)-1
            int count = Convert.ToInt32((flagItem.Value & 0xFF) - 1);
            var valItems = reader.ReadUInt32Array(node, count, "_val", "_val", "寄存器ID号或者常数值,附加变量站号寄存器ID或地址索引寄存器ID", parentId, false);
            if (string.IsNullOrEmpty(parentId) && valItems != null)
            {
                // ExplainString acts only for data type 0 and ExplanValue only for nonzero types,
                // so at most one of them writes the Explanation on _val[0].
                var list = valItems.ToList();
                ExplainString(list, flagItem.Value);
                InitSearchInfo(list, flagItem.Value);
                ExplanValue(list, flagItem.Value);
            }
        }
        private static void ExplainFlag(FieldItem<uint> flagItem)
        {
            var flag = flagItem.Value;
            var sb = new StringBuilder();
            sb.Append("flag:");
            sb.AppendLine(flag.GetHexStr());
            // Each bit test shifts before it masks, because >> binds tighter than &; for example,
            // bit9 is (flag >> 9) & 1. Bits 16–21 use the six-bit mask 0x3F and bits 22–26 use
            // 0x1F.
            sb.AppendLine("bit0~7(结构体的DWORD数):" + (flag & Convert.ToUInt32(0xFF)));
            sb.AppendLine("bit8" + ((flag >> 8 & 0x1) == 1 ? "(使能):有效" : "(使能):无效"));
            sb.AppendLine("bit9" + ((flag >> 9 & 0x1) == 1 ? "(寄存器):ON-寄存器变量" : "(寄存器):OFF-非寄存器变量"));
            sb.AppendLine("bit10" + ((flag >> 10 & 0x1) == 1 ? "(使用变量站号):ON" : "(使用变量站号):OFF"));
            sb.AppendLine("bit11" + ((flag >> 11 & 0x1) == 1 ? "(使用地址索引):ON" : "(使用地址索引):OFF"));
            ExplainDataType(sb, flag);
            sb.AppendLine("bit16~21(整数类型位宽)-(单个整数类型的位数):" + ((flag >> 16) & 0x3F));
            sb.Append("bit22~26" + "(起始位偏移)为:" + ((flag >> 22) & 0x1f));

            flagItem.Explanation = sb.ToString();
        }

        private static void ExplainDataType(StringBuilder sb, uint flag)
        {

            // Four bits give a value of 0–15; only 0–4 have names, and any other value is reported
            // as anomalous.
            var dataType = ((flag >> 12) & 0x0F);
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
        private static void ExplainString(IList<FieldItem<uint>> fieldItems, uint flag)
        {


            // Only untyped (type 0) data is treated as a byte array; other types return before the
            // null check.
            if (((flag >> 12) & 0x0F) != 0)
            {
                return;
            }
            if (fieldItems == null)
            {
                throw new ArgumentNullException("fieldItems");
            }
            if (fieldItems.Count() <= 0)
            {
                return;
            }
            var buffer = new byte[fieldItems.Count() * 4];
            var traget = new byte[buffer.Length];
            var uintV = new uint[fieldItems.Count()];
            for (var i = 0; i < fieldItems.Count(); i++)
            {
                uintV[i] = fieldItems[i].Value;
            }
            // BlockCopy lays the words out in the host's byte order, so on a little-endian host
            // the bytes come back in the order they were written.
            Buffer.BlockCopy(uintV, 0, buffer, 0, buffer.Length);

            var sb = new StringBuilder();
            sb.Append("CodePage:");
            sb.AppendLine(Encoding.Default.GetString(buffer));
            // The buffer length is a multiple of 4, so i + 1 never runs past the end; each
            // adjacent byte pair is swapped, so bytes 41 42 become 42 41.
            for (var i = 0; i < buffer.Length; i += 2)
            {
                traget[i] = buffer[i + 1];
                traget[i + 1] = buffer[i];
            }
            sb.Append("CodePage(交换高低字节):");
            sb.AppendLine(Encoding.Default.GetString(traget));
            sb.Append("Unicode:");
            sb.AppendLine(Encoding.Unicode.GetString(buffer));
            // Exactly four words (16 bytes) are also shown as a GUID, and a single word is also
            // shown as an IP address string.
            if (buffer.Length == 16)
            {
                sb.Append("GUID:");
                sb.AppendLine(new Guid(buffer).ToString());
            }

            if (fieldItems.Count() == 1)
            {
                sb.Append("IP:");
                sb.AppendLine(fieldItems[0].Value.GetIpStr());
            }
            // The combined text is attached only to the first _val word.
            fieldItems[0].Explanation = sb.ToString();
        }

        private static void ExplanValue(IList<FieldItem<uint>> fieldItems, uint flag)
        {
            var dataType = (flag >> 12) & 0x0f;
            if (dataType == 0)
            {
                return;
            }
            if (fieldItems == null)
            {
                throw new ArgumentNullException("fieldItems");
            }
            if (fieldItems.Count() <= 0)
            {
                return;
            }

            var sb = new StringBuilder();
            sb.Append("对应的值为:");
            // Only signed (type 1) and single-precision float (type 3) values get a value line;
            // unsigned, double and other types return without setting an Explanation. Type 1
            // reinterprets the word, so 0xFFFFFFFF shows as -1.
            switch (dataType)
            {
                case 1:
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
        private static void InitSearchInfo(IList<FieldItem<uint>> fieldItems, uint flag)
        {
            // With bit9 off the value is a constant, and an Rcp search entry is added only when
            // there is exactly one word. With bit9 on the value is a register, and every word gets
            // a Register entry.
            if (((flag >> 9) & 0x1) != 1)
            {
                if (fieldItems == null)
                {
                    throw new ArgumentNullException("fieldItems");
                }
                if (fieldItems.Count != 1)
                {
                    return;
                }
                var fieldItem = fieldItems[0];
                fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Rcp, fieldItem.Value));
            }
            else
            {
                if (fieldItems == null)
                {
                    throw new ArgumentNullException("fieldItems");
                }
                if (fieldItems.Count() <= 0)
                {
                    return;
                }
                foreach (var fieldItem in fieldItems)
                {
                    fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Register, fieldItem.Value));
                }
            }

        }

        /// <summary>
        /// Rebuilds a float from its IEEE 754 bits by scaling the 24-bit mantissa by powers of two.
        /// Example: 0x3F800000 has e = 127, so r = 0x800000 is halved 23 times to 1.0. A zero
        /// exponent gets no implicit leading one and is scaled as exponent 1 (zero and denormals).
        /// </summary>
        private static float UintToFloat(uint a)
        {
            //// 符号位
            var s = (byte)(a >> 31);
            //// 指数位
            var e = (ushort)((a & 0x7F800000) >> 23);
            //// 数字
            // 尾数
            float r = ((a & 0x7FFFFF) + (e == 0 ? 0u : 0x800000u));
            if (e == 0) e = 1;
            if (e - 127 < 23)
            {
                // The loop halves r 150 − e times. For example, 2.0f (0x40000000) has e = 128, so
                // r = 0x800000 is halved 22 times to give 2.0.
                for (var i = 0; i < 23 - e + 127; i++)
                {
                    r /= 2;
                }
            }
            else
            {
                // When e is above 150, the mantissa is doubled e − 150 times instead; e = 151, for
                // example, doubles it once.
                for (var i = 0; i < e - 127 - 23; i++)
                {
                    r *= 2;
                }
            }
            // 符号位是1，则是负数
            if (s == 1) r = -r;
            return r;
        }
    }

    /// <summary>
    /// 寄存器库帧
    /// </summary>
    public partial class VarLibFrm : LibFrm<Var>
    {
        protected override string GetTypeName()
        {
            return "->Var";
        }
        /// <summary>
        /// The ID is ignored; each entry starts as an empty Var that GenerateStructNode fills in.
        /// </summary>
        protected override Var CreateObject(uint id)
        {
            return new Var();
        }
        protected override string GetDescription(uint id)
        {
            return "寄存器_" + id;
        }
    }
}
