/*
 * Packs strings, integers, floating-point numbers and Guids into an
 * aQeZ2MZxWkwVjbOyQpq.BitFieldHolder. The header field NPPiA3rCqt gets a word count equal to the
 * payload length in 32-bit words plus one, ORed with per-type flag bits. JROijN8fGd gets the raw
 * bytes, copied with Buffer.BlockCopy. PackByType is the entry for a runtime DataType and object:
 * it converts the value with System.Convert and goes through a small Box* wrapper to the matching
 * Pack* method. The remaining helpers wrap casts, encodings and copy calls, and every method is
 * marked NoInlining.
 */
#pragma warning disable 1591

namespace Boxing
{
    /// <summary>
    /// Has no fields, so no state is shared between calls; each Pack call builds and returns a new
    /// holder.
    /// </summary>
    internal sealed class ValueSerializer
    {
        /// <summary>
        /// Packs a string in one of two ways. With unicode set, UTF-16 code units are copied as
        /// they are and swapBytes is ignored. Otherwise the text is encoded with the runtime's
        /// default encoding, padded to an even byte count and optionally byte-swapped in pairs. A
        /// non-string value throws InvalidCastException. A null value throws NullReferenceException
        /// on the unicode path and ArgumentNullException from GetBytes on the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackString(object value, bool unicode, bool swapBytes)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            // The 256 flag is set first on both paths; the word count is ORed into the low bits
            // afterwards.
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            if (unicode)
            {
                // Two UTF-16 chars fit in one 32-bit word, so the length is rounded up to whole
                // words and one is added. For "abc": 3/2 = 1, the remainder adds 1, and plus 1
                // gives 3, so the array gets 2 words (8 bytes).
                uint charWordCount = (ToUnsigned(((GetStringLength(value) / 2)
                                + (((GetStringLength(value) % 2) > 0) ? 1 : 0)))) + 1;
                holder.NPPiA3rCqt = (holder.NPPiA3rCqt | charWordCount);
                holder.JROijN8fGd = new uint[(((int)(charWordCount)) - 1)];
                // Copies 2 bytes per char. For odd lengths the last 2 bytes of the final word stay
                // zero, so "abc" fills 6 of 8 bytes. An empty string gives a count of 1 and a
                // zero-length array.
                CopyBytes(((string)(value)).ToCharArray(), 0, holder.JROijN8fGd, 0, (2 * GetStringLength(value)));
                return holder;
            }
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so the bytes for non-ASCII text depend on the runtime.
            byte[] encoded = ((byte[])(GetEncodedBytes(GetDefaultEncoding(), value)));
            byte[] bytes = encoded;
            // An odd byte count gets one trailing zero byte, which keeps the pair swap below from
            // reading past the end of the array.
            if (((encoded.Length % 2) > 0))
            {
                bytes = new byte[(encoded.Length + 1)];
                CopyArray(encoded, bytes, encoded.Length);
            }
            if (swapBytes)
            {
                // Swaps each adjacent pair, so bytes 41 42 43 44 become 42 41 44 43.
                for (int index = 0; (index < bytes.Length); index += 2)
                {
                    byte first = bytes[index];
                    byte second = bytes[(index + 1)];
                    bytes[index] = second;
                    bytes[(index + 1)] = first;
                }
            }
            // Four bytes per word, rounded up, plus one. Five encoded bytes pad to 6, giving 1 + 1
            // + 1 = 3, a 2-word array and 6 copied bytes with the last 2 left zero.
            uint wordCount = (ToUnsigned(((bytes.Length / 4)
                            + (((bytes.Length % 4) > 0) ? 1 : 0)))) + 1;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | wordCount);
            holder.JROijN8fGd = new uint[(((int)(wordCount)) - 1)];
            CopyBytes(bytes, 0, holder.JROijN8fGd, 0, bytes.Length);
            return holder;
        }
        
        /// <summary>
        /// Packs a 16-bit signed value as one payload word; header count 2 means one data word plus
        /// one. The flags are 256, 4096 and 1048576. PackUInt16 uses 8192 instead of 4096, and the
        /// 32-bit packers use 2097152 instead of 1048576.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackInt16(short value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            uint count = 2;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | count);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 4096);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 1048576);
            holder.JROijN8fGd = new uint[(((int)(count)) - 1)];
            // The short is widened to int before copying, so the sign is extended through the
            // whole word. On a little-endian machine -2 becomes FE FF FF FF, because BlockCopy
            // writes the bytes in the machine's order.
            CopyBytes(new int[] {
                        value}, 0, holder.JROijN8fGd, 0, 4);
            return holder;
        }
        
        /// <summary>
        /// Same layout as PackInt16, but with flags 256, 4096 and 2097152; all 4 bytes of the int
        /// fill the single payload word.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackInt32(int value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            uint count = 2;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | count);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 4096);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 2097152);
            holder.JROijN8fGd = new uint[(((int)(count)) - 1)];
            CopyBytes(new int[] {
                        value}, 0, holder.JROijN8fGd, 0, 4);
            return holder;
        }
        
        /// <summary>
        /// Unsigned counterpart of PackInt16, with flag 8192 in place of 4096.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackUInt16(ushort value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            uint count = 2;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | count);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 8192);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 1048576);
            holder.JROijN8fGd = new uint[(((int)(count)) - 1)];
            // Widening to uint zero-extends, so 65535 becomes FF FF 00 00 on a little-endian
            // machine, unlike the sign extension in PackInt16.
            CopyBytes(new uint[] {
                        value}, 0, holder.JROijN8fGd, 0, 4);
            return holder;
        }
        
        /// <summary>
        /// Same as PackUInt16 except that flag 2097152 replaces 1048576.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackUInt32(uint value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            uint count = 2;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | count);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 8192);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 2097152);
            holder.JROijN8fGd = new uint[(((int)(count)) - 1)];
            CopyBytes(new uint[] {
                        value}, 0, holder.JROijN8fGd, 0, 4);
            return holder;
        }
        
        /// <summary>
        /// Stores the IEEE 754 bit pattern of the float unchanged in one word. Flag 12288 is 4096
        /// and 8192 together, set alongside 256 and 2097152.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackSingle(float value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            uint count = 2;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | count);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 12288);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 2097152);
            holder.JROijN8fGd = new uint[(((int)(count)) - 1)];
            CopyBytes(new float[] {
                        value}, 0, holder.JROijN8fGd, 0, 4);
            return holder;
        }
        
        /// <summary>
        /// A double needs 8 bytes, so the count is 3 (two payload words plus one), and flags 16384
        /// and 4194304 are set alongside 256.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackDouble(double value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder();
            uint count = 3;
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | count);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 256);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 16384);
            holder.NPPiA3rCqt = (holder.NPPiA3rCqt | 4194304);
            holder.JROijN8fGd = new uint[(((int)(count)) - 1)];
            CopyBytes(new double[] {
                        value}, 0, holder.JROijN8fGd, 0, 8);
            return holder;
        }
        
        /// <summary>
        /// Sets the header to exactly 5 (four payload words plus one) with neither the 256 flag nor
        /// any other flag. It then copies the 16 bytes from Guid.ToByteArray, which stores the
        /// first three Guid fields in little-endian order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackGuid(System.Guid value)
        {
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder(){
                    NPPiA3rCqt = (0x05), 
                    JROijN8fGd = new uint[4]
                };
            byte[] bytes = value.ToByteArray();
            CopyBytes(bytes, 0, holder.JROijN8fGd, 0, bytes.Length);
            return holder;
        }
        
        /// <summary>
        /// Encodes the Guid as the 32 lowercase hex digits of the "N" format, giving 32 ASCII bytes
        /// that fill 8 words. The header starts at 9, and the helper call changes it in place
        /// through the ref argument before the bytes are copied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackGuidAscii(System.Guid value)
        {
            byte[] bytes = ((byte[])(GetEncodedBytes(GetAsciiEncoding(), value.ToString("N"))));
            aQeZ2MZxWkwVjbOyQpq.BitFieldHolder holder = new aQeZ2MZxWkwVjbOyQpq.BitFieldHolder(){
                    NPPiA3rCqt = (9), 
                    JROijN8fGd = new uint[8]
                };
            Torvoto.BitHelper.SetBitOn(ref holder.NPPiA3rCqt, 8);
            CopyBytes(bytes, 0, holder.JROijN8fGd, 0, bytes.Length);
            return holder;
        }
        
        /// <summary>
        /// Converts the value with System.Convert to the width the DataType needs, then packs it.
        /// BCD16 and Hex16 share the UInt16 path, and BCD32 and Hex32 share the UInt32 path, so
        /// their bytes match a plain unsigned value. Out-of-range input throws OverflowException,
        /// and floating inputs to integer types round to the nearest integer, with ties going to
        /// even. Any other DataType throws InvalidOperationException with the type name appended.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static aQeZ2MZxWkwVjbOyQpq.BitFieldHolder PackByType(FenviDor.Hmi.DataType type, object value)
        {
            switch (type)
            {
                case FenviDor.Hmi.DataType.UInt16:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxUInt16(ToUInt16(value))));
                case FenviDor.Hmi.DataType.Int16:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxInt16(ToInt16(value))));
                case FenviDor.Hmi.DataType.UInt32:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxUInt32(ToUInt32Object(value))));
                case FenviDor.Hmi.DataType.Int32:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxInt32(ToInt32(value))));
                case FenviDor.Hmi.DataType.BCD16:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxUInt16(ToUInt16(value))));
                case FenviDor.Hmi.DataType.BCD32:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxUInt32(ToUInt32Object(value))));
                case FenviDor.Hmi.DataType.Float:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxSingle(ToSingle(value))));
                case FenviDor.Hmi.DataType.Double:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxDouble(ToDouble(value))));
                case FenviDor.Hmi.DataType.Hex16:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxUInt16(ToUInt16(value))));
                case FenviDor.Hmi.DataType.Hex32:
                    return ((aQeZ2MZxWkwVjbOyQpq.BitFieldHolder)(BoxUInt32(ToUInt32Object(value))));
                default:
                    throw new System.InvalidOperationException(((string)(ConcatStrings("DataType异常", type.ToString()))));
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object a)
        {
            return ((string)(a)).Length;
        }
        
        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for negative input; the counts that PackString
        /// passes in are never negative.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsigned(int a)
        {
            return System.Convert.ToUInt32(a);
        }
        
        /// <summary>
        /// BlockCopy counts bytes, not elements, and copies memory as laid out, which lets the
        /// packers move chars, ints or doubles straight into uint words. The count must fit both
        /// arrays, or ArgumentException is thrown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyBytes(object source, int sourceOffset, object destination, int destinationOffset, int count)
        {
            System.Buffer.BlockCopy(((System.Array)(source)), sourceOffset, ((System.Array)(destination)), destinationOffset, count);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultEncoding()
        {
            return System.Text.Encoding.Default;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object encoding, object text)
        {
            return ((System.Text.Encoding)(encoding)).GetBytes(((string)(text)));
        }
        
        /// <summary>
        /// Array.Copy copies length elements; PackString uses it to fill all but the final pad
        /// byte, which stays zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyArray(object source, object destination, int length)
        {
            System.Array.Copy(((System.Array)(source)), ((System.Array)(destination)), length);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAsciiEncoding()
        {
            return System.Text.Encoding.ASCII;
        }
        
        /// <summary>
        /// These To* wrappers call System.Convert, which accepts any IConvertible, including
        /// numeric strings, and throws OverflowException when the value does not fit the target
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static short ToInt16(object a)
        {
            return System.Convert.ToInt16(a);
        }
        
        /// <summary>
        /// The Box* wrappers return the packed holder typed as object, and PackByType casts it
        /// back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BoxInt16(short a)
        {
            return PackInt16(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ToInt32(object a)
        {
            return System.Convert.ToInt32(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BoxInt32(int a)
        {
            return PackInt32(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16(object a)
        {
            return System.Convert.ToUInt16(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BoxUInt16(ushort a)
        {
            return PackUInt16(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUInt32Object(object a)
        {
            return System.Convert.ToUInt32(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BoxUInt32(uint a)
        {
            return PackUInt32(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static float ToSingle(object a)
        {
            return System.Convert.ToSingle(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BoxSingle(float a)
        {
            return PackSingle(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double ToDouble(object a)
        {
            return System.Convert.ToDouble(a);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object BoxDouble(double a)
        {
            return PackDouble(a);
        }
        
        /// <summary>
        /// Both arguments are cast to string, and string.Concat treats a null as empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            return string.Concat(((string)(a)), ((string)(b)));
        }
    }
}
