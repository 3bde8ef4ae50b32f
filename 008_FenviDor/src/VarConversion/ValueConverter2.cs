/*
 * Packs a numeric, text or Guid value into a Var: its raw little-endian bytes are copied into the
 * uint array _val, and bits describing it are set in _flag. In every result the low bits of _flag
 * hold one more than the number of words in _val, so readers can size the payload from the flag
 * alone. ConvertToVar is the entry point keyed by an Hmi DataType: it coerces an untyped default
 * value with System.Convert and sends it to the matching typed builder. The text and Guid builders
 * are called directly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace VarConversion {
    /// <summary>
    /// Stateless holder of static builders; each call returns a fresh Var and no field is shared
    /// between calls.
    /// </summary>
    internal sealed class ValueConverter2
    {
        /// <summary>
        /// Stores text in one of two layouts. With _Unicode set, the UTF-16 code units are stored
        /// two per word. Otherwise, bytes from the platform default encoding are stored four per
        /// word, optionally swapped in pairs. _Default must be a string, or the cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromText(object _Default, bool _Unicode, bool _SwapBytes) {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _StuffCount = default(uint);
            byte[] _buff;
            byte[] _buf = default(byte[]);
            uint _int32Count = default(uint);
            int _i;
            byte _high = default(byte), _low = default(byte);

            // This bit is set before either branch, so both text layouts carry it alongside their
            // word count.
            _ret._flag |= 256u;

            if (_Unicode)
            {
                string _text = (string)_Default;
                // The count is ceil(chars/2) + 1. For example, "abc" gives 2 + 1 = 3, so _val gets
                // 2 words (8 bytes), of which 6 are filled and the last 2 stay zero. An empty
                // string gives a count of 1 and an empty _val.
                _StuffCount = Convert.ToUInt32(_text.Length / 2 + (_text.Length % 2 > 0 ? 1 : 0)) + 1u;
                _ret._flag |= _StuffCount;
                _ret._val = new uint[_StuffCount - 1];

                // The copy takes exactly two bytes per char. The final word may be half filled,
                // but the copy never overruns because _val was rounded up.
                Buffer.BlockCopy(_text.ToCharArray(), 0, _ret._val, 0, _text.Length * 2);
                return _ret;
            }

            // The byte count depends on the default encoding, not on the char count, so multi-byte
            // characters enlarge the payload.
            _buff = Encoding.Default.GetBytes((string)_Default);
            _buf = _buff;

            // An odd length is padded with one trailing zero byte. The swap loop reads _buf[_i +
            // 1] and would run past the end without it.
            if (_buff.Length % 2 > 0)
            {
                _buf = new byte[_buff.Length + 1];
                Array.Copy(_buff, _buf, _buff.Length);
            }

            // The loop exchanges each adjacent byte pair. For example, bytes 41 42 43 00 become 42
            // 41 00 43. The padding byte takes part in the swap, so it can move forward.
            if (_SwapBytes)
            {
                _i = 0;
                while (_i < _buf.Length)
                {
                    _high = _buf[_i];
                    _low = _buf[_i + 1];

                    _buf[_i] = _low;
                    _buf[_i + 1] = _high;
                    _i += 2;
                }
            }

            // The count is ceil(bytes/4) + 1, using the padded length. For example, 5 bytes are
            // padded to 6, giving 2 words and a flag count of 3.
            _int32Count = Convert.ToUInt32(_buf.Length / 4 + (_buf.Length % 4 > 0 ? 1 : 0)) + 1u;
            _ret._flag |= _int32Count;
            _ret._val = new uint[_int32Count - 1];

            // Only _buf.Length bytes are copied, so any rounding space in the last word stays
            // zero.
            Buffer.BlockCopy(_buf, 0, _ret._val, 0, _buf.Length);
            return _ret;
        }

        /// <summary>
        /// Uses the same layout as the other one-word integers: a count of 2 in the low bits, plus
        /// the shared bit and two type bits that differ from the unsigned and 32-bit variants.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromInt16(short _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 2;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 4096u;
            _ret._flag |= 1048576u;
            _ret._val = new uint[_Length - 1];

            // The short is widened to int, so the sign is extended across the whole word. For
            // example, -1 is stored as FF FF FF FF.
            Buffer.BlockCopy(new int[]{_Default}, 0, _ret._val, 0, 4);
            return _ret;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromInt32(int _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 2;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 4096u;
            _ret._flag |= 2097152u;
            _ret._val = new uint[_Length - 1];

            Buffer.BlockCopy(new int[]{_Default}, 0, _ret._val, 0, 4);
            return _ret;
        }


        /// <summary>
        /// Same flag count as Int16, but it sets 8192 instead of 4096 to mark it unsigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromUInt16(ushort _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 2;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 8192u;
            _ret._flag |= 1048576u;
            _ret._val = new uint[_Length - 1];

            // Widening to uint zero-fills the upper half. For example, 65535 is stored as FF FF 00
            // 00.
            Buffer.BlockCopy(new uint[]{_Default}, 0, _ret._val, 0, 4);
            return _ret;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromUInt32(uint _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 2;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 8192u;
            _ret._flag |= 2097152u;
            _ret._val = new uint[_Length - 1];

            Buffer.BlockCopy(new uint[]{_Default}, 0, _ret._val, 0, 4);
            return _ret;
        }


        /// <summary>
        /// The float's raw IEEE bits are copied unchanged into one word. The flag combines 12288
        /// (4096 | 8192) with the same width bit as the 32-bit integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromSingle(float _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 2;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 12288u;
            _ret._flag |= 2097152u;
            _ret._val = new uint[_Length - 1];

            Buffer.BlockCopy(new float[]{_Default}, 0, _ret._val, 0, 4);
            return _ret;
        }


        /// <summary>
        /// Eight-byte values (double, long, ulong) use a count of 3, so _val has two words; the low
        /// 4 bytes go into _val[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromDouble(double _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 3;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 16384u;
            _ret._flag |= 536870912u;
            _ret._val = new uint[_Length - 1];

            Buffer.BlockCopy(new double[]{_Default}, 0, _ret._val, 0, 8);
            return _ret;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromInt64(long _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 3;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 4096u;
            _ret._flag |= 536870912u;
            _ret._val = new uint[_Length - 1];

            Buffer.BlockCopy(new long[]{_Default}, 0, _ret._val, 0, 8);
            return _ret;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromUInt64(ulong _Default)
        {
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var();
            uint _Length = default(uint);

            _Length = 3;
            _ret._flag |= _Length;
            _ret._flag |= 256u;
            _ret._flag |= 8192u;
            _ret._flag |= 536870912u;
            _ret._val = new uint[_Length - 1];

            Buffer.BlockCopy(new ulong[]{_Default}, 0, _ret._val, 0, 8);
            return _ret;
        }


        /// <summary>
        /// The flag is assigned 5 outright rather than built up with OR. The 16 bytes from
        /// ToByteArray fill exactly four words, matching 4 + 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromGuid(Guid g)
        {
            byte[] _def;

            // The Guid's byte order comes from ToByteArray, so the first three groups appear
            // little-endian compared with its printed form.
            FenviDor.Build.Common.Structs.Var _ret = new FenviDor.Build.Common.Structs.Var(){_flag = 5u, _val = new uint[4]};
            _def = g.ToByteArray();
            Buffer.BlockCopy(_def, 0, _ret._val, 0, _def.Length);

            return _ret;
        }


        /// <summary>
        /// The "N" format produces 32 hex digits with no hyphens. As ASCII, these are 32 bytes that
        /// fill the eight words exactly, which matches a flag of 9 (8 + 1).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ToVarFromGuidText(Guid _Default)
        {
            byte[] _def;
            FenviDor.Build.Common.Structs.Var _ret;

            _def = Encoding.ASCII.GetBytes(_Default.ToString("N"));
            _ret = new FenviDor.Build.Common.Structs.Var(){_flag = 9u, _val = new uint[8]};
            // The flag is passed by ref, so the helper changes _ret._flag in place before the
            // payload is copied.
            Torvoto.BitHelper.SetBitOn(ref _ret._flag, 8);
            Buffer.BlockCopy(_def, 0, _ret._val, 0, _def.Length);

            return _ret;
        }


        /// <summary>
        /// Bool, BCD16 and Hex16 share the UInt16 encoding, and BCD32 and Hex32 share UInt32.
        /// Convert throws OverflowException for out-of-range input, for example 70000 as UInt16. A
        /// null value becomes 0, and strings are parsed with the current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Var ConvertToVar(FenviDor.Hmi.DataType _type,object _defaultValue)
        {
            FenviDor.Build.Common.Structs.Var v = default(FenviDor.Build.Common.Structs.Var);
            switch (_type)
            {
                // Convert.ToUInt16 maps true to 1 and false to 0, so Bool is stored in the same
                // way as a 16-bit unsigned value.
                case FenviDor.Hmi.DataType.Bool:
                case FenviDor.Hmi.DataType.UInt16:
                case FenviDor.Hmi.DataType.BCD16:
                case FenviDor.Hmi.DataType.Hex16:
                    {
                        v = ToVarFromUInt16(Convert.ToUInt16(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.Int16:
                    {
                        v = ToVarFromInt16(Convert.ToInt16(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.Int32:
                    {
                        v = ToVarFromInt32(Convert.ToInt32(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.UInt32:
                case FenviDor.Hmi.DataType.BCD32:
                case FenviDor.Hmi.DataType.Hex32:
                    {
                        v = ToVarFromUInt32(Convert.ToUInt32(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.Single:
                    {
                        v = ToVarFromSingle(Convert.ToSingle(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.Double:
                    {
                        v = ToVarFromDouble(Convert.ToDouble(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.Int64:
                    {
                        v = ToVarFromInt64(Convert.ToInt64(_defaultValue));
                        break;
                    }
                case FenviDor.Hmi.DataType.UInt64:
                    {
                        v = ToVarFromUInt64(Convert.ToUInt64(_defaultValue));
                        break;
                    }
                // Any type not listed above throws an exception naming that type, so no Var is
                // returned for it.
                default:
                    {
                        throw new System.InvalidOperationException("DataType异常" + _type.ToString());
                    }
            }
            return v;
        }

    }
}
