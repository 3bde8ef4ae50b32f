/*
 * Builds Var values from integers, floating-point numbers, strings and Guids. Each builder packs
 * the value's raw bytes into the 32-bit words of _val. Into _flag it ORs that word count plus one,
 * together with fixed type bits. ObjectToVar converts a boxed value according to a DataType and
 * passes it to the matching numeric builder. Strings are rejected there and must go directly to
 * StringToVar. The builders share no state, so the order of calls does not matter.
 */
using System;
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
namespace Torvoto.Encoding.Conversion
{
    internal sealed class VarFactory
    {
        /// <summary>
        /// Casts data to string, so a non-string argument throws InvalidCastException. The unicode
        /// branch copies UTF-16 code units as they are and ignores swapBytes. The other branch
        /// encodes the text, pads it to an even byte count, optionally swaps each byte pair, and
        /// packs the result into words.
        /// </summary>
        public static Var StringToVar(object data , bool isUnicode , bool swapBytes)
        {
            FenviDor.Build.Common.Structs.Var result = default(FenviDor.Build.Common.Structs.Var);
            uint num = default(uint);
            byte[] array = default(byte[]);
            byte[] paddedBytes = default(byte[]);
            uint size = default(uint);
            int i = default(int);
            byte b = default(byte);
            byte b2 = default(byte);
            result = new Var();
            // Every builder here sets bit 256 except the two Guid builders, which assign _flag
            // outright.
            result._flag |= 256u;
            result._flag |= 0u;
            if(isUnicode == true)
            {
                // Two chars fit in one word, so the count is ceil(length / 2) + 1. For "abc": 3/2
                // = 1, plus 1 for the remainder, plus 1 gives 3, so _val gets 2 words. An empty
                // string gives 1 and an empty _val.
                num = ((Convert.ToUInt32(((string)data).Length) / 2u) + ((((Convert.ToUInt32(((string)data).Length) % 2u) > 0u) ? 1u : 0u))) + 1u;
                result._flag |= num;
                result._val = new uint[num - 1u];
                // Copies length * 2 bytes. For an odd length the last half-word stays zero.
                Buffer.BlockCopy(((string)data).ToArray() , 0 , result._val , 0 , ((string)data).Length * 2);
                return result;
            }
            // Which code page Encoding.Default uses depends on the runtime, so non-ASCII text can
            // encode to different bytes.
            array = System.Text.Encoding.Default.GetBytes((string)data);
            paddedBytes = array;
            // Padding to an even length gives the swap loop below a partner byte for the last
            // byte. For example, 5 encoded bytes become 6, and the extra byte is zero.
            if((array.Length % 2) > 0)
            {
                paddedBytes = new byte[array.Length + 1];
                Array.Copy(array , paddedBytes , array.Length);
            }
            if(swapBytes == true)
            {
                // Swaps each byte pair in place. When no padding was needed, paddedBytes is the same
                // array as the encoded bytes.
                for(i = 0 ; i < paddedBytes.Length ; i += 2)
                {
                    b = paddedBytes[i];
                    b2 = paddedBytes[i + 1];
                    paddedBytes[i] = b2;
                    paddedBytes[i + 1] = b;
                }
            }
            // Word count is ceil(bytes / 4) + 1. For 6 padded bytes: 6/4 = 1, plus 1 for the
            // remainder, plus 1 gives 3, so _val gets 2 words. Only 6 of its 8 bytes are copied,
            // leaving the rest zero.
            size = ((Convert.ToUInt32(paddedBytes.Length) / 4u) + (((Convert.ToUInt32(paddedBytes.Length) % 4u) > 0u) ? 1u : 0u)) + 1u;
            result._flag |= size;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(paddedBytes , 0 , result._val , 0 , paddedBytes.Length);
            return result;
        }
        public static Var ShortToVar(short num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 2u;
            result._flag |= size;
            // Among the integer and float builders, 1048576 marks the 16-bit ones, 2097152 the
            // 32-bit ones and 536870912 the 64-bit ones. Separately, 4096 is set by the signed
            // builders, 8192 by the unsigned ones, and 12288 (4096 | 8192) by FloatToVar.
            result._flag |= 1048576u;
            result._flag |= 4096u;
            result._val = new uint[size - 1u];
            // The short is widened to int before copying, so it is sign-extended. For example, -2
            // fills the word as 0xFFFFFFFE, not 0x0000FFFE.
            Buffer.BlockCopy(new int[]{num} , 0 , result._val , 0 , 4);
            return result;
        }
        public static Var IntToVar(int num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 2u;
            result._flag |= size;
            result._flag |= 2097152u;
            result._flag |= 4096u;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(new int[]{num} , 0 , result._val , 0 , 4);
            return result;
        }
        public static Var UShortToVar(ushort num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 2u;
            result._flag |= size;
            result._flag |= 1048576u;
            result._flag |= 8192u;
            result._val = new uint[size - 1u];
            // Widening through uint zero-extends, so the upper two bytes of the word are always
            // zero.
            Buffer.BlockCopy(new uint[]{num} , 0 , result._val , 0 , 4);
            return result;
        }
        public static Var UIntToVar(uint num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 2u;
            result._flag |= size;
            result._flag |= 2097152u;
            result._flag |= 8192u;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(new uint[]{num} , 0 , result._val , 0 , 4);
            return result;
        }
        public static Var FloatToVar(float num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 2u;
            result._flag |= size;
            result._flag |= 2097152u;
            result._flag |= 12288u;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(new float[]{num} , 0 , result._val , 0 , 4);
            return result;
        }
        public static Var DoubleToVar(double num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            // DoubleToVar sets 16384 instead of the 4096/8192 bits the other numeric builders use.
            // It shares 536870912 with the 64-bit integer builders.
            result._flag |= 16384u;
            // Size 3 means two data words, which hold the 8 bytes copied below.
            size = 3u;
            result._flag |= 256u;
            result._flag |= size;
            result._flag |= 536870912u;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(new double[]{num} , 0 , result._val , 0 , 8);
            return result;
        }
        public static Var LongToVar(long num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 3u;
            result._flag |= size;
            result._flag |= 536870912u;
            result._flag |= 4096u;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(new long[]{num} , 0 , result._val , 0 , 8);
            return result;
        }
        public static Var ULongToVar(ulong num)
        {
            Var result = default(Var);
            uint size = default(uint);
            result = new Var();
            result._flag |= 256u;
            size = 3u;
            result._flag |= size;
            result._flag |= 536870912u;
            result._flag |= 8192u;
            result._val = new uint[size - 1u];
            Buffer.BlockCopy(new ulong[]{num} , 0 , result._val , 0 , 8);
            return result;
        }
        public static Var GuidToVar(Guid num)
        {
            byte[] array = default(byte[]);
            Var result = default(Var);
            result = new Var
            {
                _flag = 5u ,
                _val = new uint[4]
            };
            array = num.ToByteArray();
            Buffer.BlockCopy(array , 0 , result._val , 0 , array.Length);
            return result;
        }
        public static Var GuidTextToVar(Guid num)
        {
            byte[] array = default(byte[]);
            Var result = default(Var);
            // The "N" format gives 32 hex digits with no hyphens. As ASCII these are 32 bytes,
            // which fill the 8 words exactly, so 9 is that count plus one.
            array = System.Text.Encoding.ASCII.GetBytes(num.ToString("N"));
            result = new Var
            {
                _flag = 9u ,
                _val = new uint[8]
            };
            Torvoto.BitHelper.SetBitOn(ref result._flag , 8);
            Buffer.BlockCopy(array , 0 , result._val , 0 , array.Length);
            return result;
        }
        public static Var ObjectToVar(DataType type , object data)
        {
            // Each case converts with Convert.ToXxx. Data that is out of range or not convertible
            // throws the converter's exception before any Var is built.
            switch(type)
            {
                case DataType.Int16:
                {
                    return ShortToVar(Convert.ToInt16(data));
                }
                case DataType.UInt16:
                {
                    return UShortToVar(Convert.ToUInt16(data));
                }
                // BCD16, Hex16 and Bit are stored exactly like UInt16. Their bit patterns pass
                // through unchanged as an unsigned 16-bit value.
                case DataType.BCD16:
                {
                    return UShortToVar(Convert.ToUInt16(data));
                }
                case DataType.Hex16:
                {
                    return UShortToVar(Convert.ToUInt16(data));
                }
                case DataType.Bit:
                {
                    return UShortToVar(Convert.ToUInt16(data));
                }
                // Int is the plain 32-bit integer the scale's limits are written as (ScaleModelExtensions).
                case DataType.Int:
                case DataType.Int32:
                {
                    return IntToVar(Convert.ToInt32(data));
                }
                case DataType.UInt32:
                {
                    return UIntToVar(Convert.ToUInt32(data));
                }
                case DataType.BCD32:
                {
                    return UIntToVar(Convert.ToUInt32(data));
                }
                case DataType.Hex32:
                {
                    return UIntToVar(Convert.ToUInt32(data));
                }
                case DataType.Single:
                {
                    return FloatToVar(Convert.ToSingle(data));
                }
                case DataType.Double:
                {
                    return DoubleToVar(Convert.ToDouble(data));
                }
                case DataType.Int64:
                {
                    return LongToVar(Convert.ToInt64(data));
                }
                case DataType.UInt64:
                {
                    return ULongToVar(Convert.ToUInt64(data));
                }
                case DataType.ASCII:
                case DataType.String:
                {
                    // Text cannot be built from a DataType alone, because the unicode and
                    // byte-swap choices are missing. Callers must use StringToVar instead.
                    throw new InvalidOperationException("DataType异常" + type);
                }
            }
            // Any DataType without a case above ends here with the same exception.
            throw new InvalidOperationException("DataType异常" + type);
        }
    }
}
