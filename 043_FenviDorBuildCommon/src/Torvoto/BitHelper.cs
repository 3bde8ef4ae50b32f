using System;
using System.Linq;

namespace Torvoto
{
    /// <summary>
    /// Defines utility methods for work with BITS.
    /// <para>Contains methods: GetBit, GetBits and ect.</para>
    /// </summary>
    public static class BitHelper
    {
        /// <summary>
        /// Bit widths are derived from sizeof so the range checks below follow the type: 32, 16 and
        /// 8.
        /// </summary>
        private const int BitsOfUInt32 = sizeof(UInt32) * 8;

        private const int BitsOfUInt16 = sizeof(UInt16) * 8;

        private const int BitsOfByte = sizeof(byte) * 8;

        #region Methods: UInt32

        /// <summary>
        /// Determinates a significant bit.
        /// </summary>
        /// <param name="input">UInt32.</param>
        /// <returns>Number of significant bit or 0.</returns>
        public  static Int32 SizeOf(UInt32 input)
        {
            Int32 count = 00;
            switch (input)
            {
                // Zero has no set bit. It is handled here because the loop below never tests bit
                // 0.
                case 0:
                    count = 0;
                    break;
                // One is handled here because the loop below stops before bit 0 (i > 1). Every
                // other value has a set bit at position 1 or above.
                case 1:
                    count = 1;
                    break;
                default:
                    // Scans from the top bit down, so the first hit is the highest set bit and the
                    // loop can break at once.
                    for (Int32 i = BitsOfUInt32; i > 1; i--)
                    {
                        UInt32 temp = (UInt32)1 << (i - 1);
                        if ((input & temp) == temp)
                        {
                            count = i;
                            break;
                        }
                    }
                    break;
            }
            return count;
        }

        /// <summary>
        /// Determinates state of bit.
        /// </summary>
        /// <param name="input">UInt32.</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>True if the bit are switched off, otherwise false.</returns>
        public static Boolean IsBitOff(UInt32 input, Int32 index)
        {
            return BitHelper.GetBit(input, index) == 0;
        }

        /// <summary>
        /// Determinates state of bit.
        /// </summary>
        /// <param name="input">UInt32.</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>True if the bit are switched on, otherwise false.</returns>
        public static Boolean IsBitOn(UInt32 input, Int32 index)
        {
            return BitHelper.GetBit(input, index) == 1;
        }

        /// <summary>
        /// Determinates value of bit.
        /// </summary>
        /// <param name="input">UInt32</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>Value of bit.</returns>
        public static UInt32 GetBit(UInt32 input, Int32 index)
        {
            return BitHelper.GetBits(input, index, 1);
        }

        /// <summary>
        /// Determinates value of bits.
        /// </summary>
        /// <param name="input">UInt32.</param>
        /// <param name="index">Index of bit.</param>
        /// <param name="length">Length of the bits.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        /// <returns>Value of bits.</returns>
        public static UInt32 GetBits(UInt32 input, Int32 index, Int32 length)
        {
            // Index must lie in 0..31. The second check then keeps index + length within the 32
            // bits, so the shift below never goes past bit 31.
            if (index < 0 || index >= BitsOfUInt32)
                throw new ArgumentOutOfRangeException("Start bit is out of range.", "index");

            if (length < 0 || length + index > BitsOfUInt32)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "length");

            Int32 result = 0;
            Int32 j = 0;
            // Stops after SizeOf(input) bits as well as after length bits. Every bit at or above
            // SizeOf is zero, so stopping there loses nothing. An input of 0 gives count 0 and
            // skips the loop, returning 0.
            for (Int32 count = BitHelper.SizeOf(input), i = index; i < length + index && j < count; j++, i++)
            {
                UInt32 temp = (UInt32)1 << i;
                if ((input & temp) == temp)
                {
                    // When j reaches 31, 1 << j sets the sign bit of the Int32. The cast back to
                    // UInt32 below restores the unsigned value unchanged.
                    result |= 1 << j;
                }
            }
            return (UInt32)result;
        }

        /// <summary>
        /// Switches off bit.
        /// </summary>
        /// <param name="input">UInt32</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBitOff(ref UInt32 input, Int32 index)
        {
            BitHelper.SetBit(ref input, index, 0);
        }

        /// <summary>
        /// Switches on bit.
        /// </summary>
        /// <param name="input">UInt32</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBitOn(ref UInt32 input, Int32 index)
        {
            BitHelper.SetBit(ref input, index, 1);
        }

        /// <summary>
        /// Changes bit's significance (0 -&gt; 1 or 1 -&gt; 0).
        /// </summary>
        /// <param name="input">UInt32</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void ChangeBit(ref UInt32 input, Int32 index)
        {
            // Only the upper bound is checked here. Valid indexes are 0..31.
            if (index >= BitsOfUInt32)
                throw new ArgumentOutOfRangeException("index");

            // XOR with a one-bit mask flips that bit alone. Flipping the same bit twice restores
            // the original value.
            input = input ^ ((UInt32)1 << index);
        }

        /// <summary>
        /// Sets a value of bit.
        /// </summary>
        /// <param name="dest">UInt32 where is need install a bit.</param>
        /// <param name="index">Index of bit. From 0 to 31.</param>
        /// <param name="value">0 or 1.</param>
        /// <remarks>
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBit(ref UInt32 dest, Int32 index, UInt32 value)
        {
            BitHelper.SetBits(ref dest, index, 1, value);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">UInt32 where is need install bits.</param>
        /// <param name="startIndex">Start index of the bits.</param>
        /// <param name="lenght">Length of the bits. From 1 to 32.</param>
        /// <param name="value">A value.</param>
        /// <remarks>
        /// Index of bits from 0.
        /// </remarks>
        public static void SetBits(this ref UInt32 dest, Int32 startIndex, Int32 lenght, Int32 value)
        {
            BitHelper.SetBits(ref dest, (UInt32)value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">UInt32 where is need install bits.</param>
        /// <param name="startIndex">Start index of the bits.</param>
        /// <param name="lenght">Length of the bits. From 1 to 32.</param>
        /// <param name="value">A value.</param>
        /// <remarks>
        /// Index of bits from 0.
        /// </remarks>
        public static void SetBits(ref UInt32 dest, Int32 startIndex, Int32 lenght, UInt32 value)
        {
            BitHelper.SetBits(ref dest, value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">Destination UInt32.</param>
        /// <param name="source">Source UInt32.</param>
        /// <param name="destIndex">Destination start index of the bits.</param>
        /// <param name="sourceIndex">Source start index of the bits.</param>
        /// <param name="length">Length of the bits. From 1 to 32.</param>
        /// <example>
        /// To install bits 1 1 (3) into another 1 0 1 1 1 1 0 0 (188) on places sixth and seventh:
        /// UInt32 a = 188, b = 3
        /// BitHelper.SetBits(ref a, 3, 5, 0, 2);
        /// Result: 1 1 1 1 1 1 0 0
        /// </example>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBits(ref UInt32 dest, UInt32 source, Int32 destIndex, Int32 sourceIndex, Int32 length)
        {
            if (sourceIndex < 0 || sourceIndex >= BitsOfUInt32)
                throw new ArgumentOutOfRangeException("Start bit is out of range.", "sourceIndex");

            if (destIndex < 0 || destIndex >= BitsOfUInt32)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "destIndex");

            // Only the destination span is bounded here. The source span is checked by the GetBits
            // call below, which throws if sourceIndex + length exceeds 32.
            if (length < 0 || length + destIndex > BitsOfUInt32)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "length");

            // After extraction the wanted bits sit at 0..length-1 of source, so i walks the source
            // from 0 while j walks the destination.
            source = BitHelper.GetBits(source, sourceIndex, length);

            Int32 i = 0;
            for (Int32 j = destIndex; j < length + destIndex; j++)
            {
                UInt32 temp = (UInt32)1 << i;
                if ((source & temp) == temp)
                {
                    dest |= (UInt32)1 << j;
                }
                else
                {
                    // The bit is flipped only when it is currently 1, so the XOR here always
                    // clears it and never sets it.
                    temp = (UInt32)1 << j;
                    if ((dest & temp) == temp)
                    {
                        dest = dest ^ ((UInt32)1 << j);
                    }
                }
                i++;
            }
        }
        #endregion

        #region Methods: UInt16
        /// <summary>
        /// Determinates a significant bit.
        /// </summary>
        /// <param name="input">UInt16.</param>
        /// <returns>Number of significant bit or 0.</returns>
        public static Int32 SizeOf(UInt16 input)
        {
            Int32 count = 00;
            switch (input)
            {
                case 0:
                    count = 0;
                    break;
                case 1:
                    count = 1;
                    break;
                default:
                    // Scans from bit 15 down. Bits 0 and the value 1 are handled by the switch
                    // cases above.
                    for (Int32 i = BitsOfUInt16; i > 1; i--)
                    {
                        Int32 temp = 1 << (i - 1);
                        if ((input & temp) == temp)
                        {
                            count = i;
                            break;
                        }
                    }
                    break;
            }
            return count;
        }

        /// <summary>
        /// Determinates state of bit.
        /// </summary>
        /// <param name="input">UInt16.</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>True if the bit are switched off, otherwise false.</returns>
        public static Boolean IsBitOff(UInt16 input, Int32 index)
        {
            return BitHelper.GetBit(input, index) == 0;
        }

        /// <summary>
        /// Determinates state of bit.
        /// </summary>
        /// <param name="input">UInt16.</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>True if the bit are switched on, otherwise false.</returns>
        public static Boolean IsBitOn(UInt16 input, Int32 index)
        {
            return BitHelper.GetBit(input, index) == 1;
        }

        /// <summary>
        /// Determinates value of bit.
        /// </summary>
        /// <param name="input">UInt16</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>Value of bit.</returns>
        public static UInt16 GetBit(UInt16 input, Int32 index)
        {
            return BitHelper.GetBits(input, index, 1);
        }

        /// <summary>
        /// Determinates value of bits.
        /// </summary>
        /// <param name="input">UInt16.</param>
        /// <param name="index">Index of bit.</param>
        /// <param name="length">Length of the bits.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        /// <returns>Value of bits.</returns>
        public static UInt16 GetBits(UInt16 input, Int32 index, Int32 length)
        {
            if (index < 0 || index >= BitsOfUInt16)
                throw new ArgumentOutOfRangeException("Start bit is out of range.", "index");

            if (length < 0 || length + index > BitsOfUInt16)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "length");

            Int32 result = 0;
            Int32 j = 0;
            // Stopping at SizeOf(input) is harmless because every bit at or above it is zero.
            for (Int32 count = BitHelper.SizeOf(input), i = index; i < length + index && j < count; j++, i++)
            {
                Int32 temp = 1 << i;
                if ((input & temp) == temp)
                {
                    result |= 1 << j;
                }
            }
            return (UInt16)result;
        }

        /// <summary>
        /// Switches off bit.
        /// </summary>
        /// <param name="input">UInt16</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBitOff(ref UInt16 input, Int32 index)
        {
            BitHelper.SetBit(ref input, index, 0);
        }

        /// <summary>
        /// Switches on bit.
        /// </summary>
        /// <param name="input">UInt16</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBitOn(ref UInt16 input, Int32 index)
        {
            BitHelper.SetBit(ref input, index, 1);
        }

        /// <summary>
        /// Changes bit's significance (0 -&gt; 1 or 1 -&gt; 0).
        /// </summary>
        /// <param name="input">UInt16</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void ChangeBit(ref UInt16 input, Int32 index)
        {
            // Only the upper bound is checked. Valid indexes are 0..15.
            if (index >= BitsOfUInt16)
                throw new ArgumentOutOfRangeException("index");

            // The shift is done in Int32 and then narrowed. Because index is below 16, the mask
            // always fits in UInt16.
            input = (UInt16)(input ^ (UInt16)(1 << index));
        }

        /// <summary>
        /// Sets a value of bit.
        /// </summary>
        /// <param name="dest">UInt16 where is need install a bit.</param>
        /// <param name="index">Index of bit. From 0 to 15.</param>
        /// <param name="value">0 or 1.</param>
        /// <remarks>
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBit(ref UInt16 dest, Int32 index, UInt16 value)
        {
            BitHelper.SetBits(ref dest, index, 1, value);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">UInt16 where is need install bits.</param>
        /// <param name="startIndex">Start index of the bits.</param>
        /// <param name="lenght">Length of the bits. From 1 to 16.</param>
        /// <param name="value">A value.</param>
        /// <remarks>
        /// Index of bits from 0.
        /// </remarks>
        public static void SetBits(ref UInt16 dest, Int32 startIndex, Int32 lenght, Int32 value)
        {
            // The cast to UInt16 keeps only the low 16 bits of value. Only the low lenght bits of
            // those are written.
            BitHelper.SetBits(ref dest, (UInt16)value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">UInt16 where is need install bits.</param>
        /// <param name="startIndex">Start index of the bits.</param>
        /// <param name="lenght">Length of the bits. From 1 to 16.</param>
        /// <param name="value">A value.</param>
        /// <remarks>
        /// Index of bits from 0.
        /// </remarks>
        public static void SetBits(ref UInt16 dest, Int32 startIndex, Int32 lenght, UInt16 value)
        {
            BitHelper.SetBits(ref dest, value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">Destination UInt16.</param>
        /// <param name="source">Source UInt16.</param>
        /// <param name="destIndex">Destination start index of the bits.</param>
        /// <param name="sourceIndex">Source start index of the bits.</param>
        /// <param name="length">Length of the bits. From 1 to 16.</param>
        /// <example>
        /// To install bits 1 1 (3) into another 1 0 1 1 1 1 0 0 (188) on places sixth and seventh:
        /// UInt16 a = 188, b = 3
        /// BitHelper.SetBits(ref a, 3, 5, 0, 2);
        /// Result: 1 1 1 1 1 1 0 0
        /// </example>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBits(ref UInt16 dest, UInt16 source, Int32 destIndex, Int32 sourceIndex, Int32 length)
        {
            if (sourceIndex < 0 || sourceIndex >= BitsOfUInt16)
                throw new ArgumentOutOfRangeException("Start bit is out of range.", "sourceIndex");

            if (destIndex < 0 || destIndex >= BitsOfUInt16)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "destIndex");

            if (length < 0 || length + destIndex > BitsOfUInt16)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "length");

            source = BitHelper.GetBits(source, sourceIndex, length);

            Int32 i = 0;
            for (Int32 j = destIndex; j < length + destIndex; j++)
            {
                Int32 temp = 1 << i;
                if ((source & temp) == temp)
                {
                    // The OR is computed in Int32 and cast back. The result fits because j stays
                    // below 16.
                    dest = (UInt16)(dest | (1 << j));
                }
                else
                {
                    temp = 1 << j;
                    if ((dest & temp) == temp)
                    {
                        // Reached only when the bit is 1, so the XOR always clears it.
                        dest = (UInt16)(dest ^ (1 << j));
                    }
                }
                i++;
            }
        }
        #endregion

        #region Methods: Byte
        /// <summary>
        /// Determinates a significant bit.
        /// </summary>
        /// <param name="input">Byte.</param>
        /// <returns>Number of significant bit or 0.</returns>
        public static Int32 SizeOf(Byte input)
        {
            Int32 count = 00;
            switch (input)
            {
                case 0:
                    count = 0;
                    break;
                case 1:
                    count = 1;
                    break;
                default:
                    for (Int32 i = BitsOfByte; i > 1; i--)
                    {
                        Int32 temp = 1 << (i - 1);
                        if ((input & temp) == temp)
                        {
                            count = i;
                            break;
                        }
                    }
                    break;
            }
            return count;
        }

        /// <summary>
        /// Determinates state of bit.
        /// </summary>
        /// <param name="input">Byte.</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>True if the bit are switched off, otherwise false.</returns>
        public static Boolean IsBitOff(Byte input, Int32 index)
        {
            return BitHelper.GetBit(input, index) == 0;
        }

        /// <summary>
        /// Determinates state of bit.
        /// </summary>
        /// <param name="input">Byte.</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>True if the bit are switched on, otherwise false.</returns>
        public static Boolean IsBitOn(Byte input, Int32 index)
        {
            return BitHelper.GetBit(input, index) == 1;
        }

        /// <summary>
        /// Determinates value of bit.
        /// </summary>
        /// <param name="input">Byte</param>
        /// <param name="index">Index of bit.</param>
        /// <returns>Value of bit.</returns>
        public static Byte GetBit(Byte input, Int32 index)
        {
            return BitHelper.GetBits(input, index, 1);
        }

        /// <summary>
        /// Determinates value of bits.
        /// </summary>
        /// <param name="input">Byte.</param>
        /// <param name="index">Index of bit.</param>
        /// <param name="length">Length of the bits.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        /// <returns>Value of bits.</returns>
        public static Byte GetBits(Byte input, Int32 index, Int32 length)
        {
            if (index < 0 || index >= BitsOfByte)
                throw new ArgumentOutOfRangeException("Start bit is out of range.", "index");

            if (length < 0 || length + index > BitsOfByte)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "length");

            Int32 result = 0;
            Int32 j = 0;
            for (Int32 count = BitHelper.SizeOf(input), i = index; i < length + index && j < count; j++, i++)
            {
                Int32 temp = 1 << i;
                if ((input & temp) == temp)
                {
                    result |= 1 << j;
                }
            }
            return (Byte)result;
        }

        /// <summary>
        /// Switches off bit.
        /// </summary>
        /// <param name="input">Byte</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBitOff(ref Byte input, Int32 index)
        {
            BitHelper.SetBit(ref input, index, 0);
        }

        /// <summary>
        /// Switches on bit.
        /// </summary>
        /// <param name="input">Byte</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBitOn(ref Byte input, Int32 index)
        {
            BitHelper.SetBit(ref input, index, 1);
        }

        /// <summary>
        /// Changes bit's significance (0 -&gt; 1 or 1 -&gt; 0).
        /// </summary>
        /// <param name="input">Byte</param>
        /// <param name="index">Index of bit.</param>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void ChangeBit(ref Byte input, Int32 index)
        {
            // Only the upper bound is checked. Valid indexes are 0..7.
            if (index >= BitsOfByte)
                throw new ArgumentOutOfRangeException("index");

            input = (Byte)(input ^ (Byte)(1 << index));
        }

        /// <summary>
        /// Sets a value of bit.
        /// </summary>
        /// <param name="dest">Byte where is need install a bit.</param>
        /// <param name="index">Index of bit. From 0 to 7.</param>
        /// <param name="value">0 or 1.</param>
        /// <remarks>
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBit(ref Byte dest, Int32 index, Byte value)
        {
            BitHelper.SetBits(ref dest, index, 1, value);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">Byte where is need install bits.</param>
        /// <param name="startIndex">Start index of the bits.</param>
        /// <param name="lenght">Length of the bits. From 1 to 8.</param>
        /// <param name="value">A value.</param>
        /// <remarks>
        /// Index of bits from 0.
        /// </remarks>
        public static void SetBits(ref Byte dest, Int32 startIndex, Int32 lenght, Int32 value)
        {
            // The cast to Byte keeps only the low 8 bits of value.
            BitHelper.SetBits(ref dest, (Byte)value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">Byte where is need install bits.</param>
        /// <param name="startIndex">Start index of the bits.</param>
        /// <param name="lenght">Length of the bits. From 1 to 8.</param>
        /// <param name="value">A value.</param>
        /// <remarks>
        /// Index of bits from 0.
        /// </remarks>
        public static void SetBits(ref Byte dest, Int32 startIndex, Int32 lenght, Byte value)
        {
            BitHelper.SetBits(ref dest, value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Sets a value of bits.
        /// </summary>
        /// <param name="dest">Destination Byte.</param>
        /// <param name="source">Source Byte.</param>
        /// <param name="destIndex">Destination start index of the bits.</param>
        /// <param name="sourceIndex">Source start index of the bits.</param>
        /// <param name="length">Length of the bits. From 1 to 8.</param>
        /// <example>
        /// To install bits 1 1 (3) into another 1 0 1 1 1 1 0 0 (188) on places sixth and seventh:
        /// Byte a = 188, b = 3
        /// BitHelper.SetBits(ref a, 3, 5, 0, 2);
        /// Result: 1 1 1 1 1 1 0 0
        /// </example>
        /// <remarks>
        /// Bits will count from right to left (00001101).
        /// <para />
        /// Index of bit from 0.
        /// </remarks>
        public static void SetBits(ref Byte dest, Byte source, Int32 destIndex, Int32 sourceIndex, Int32 length)
        {
            if (sourceIndex < 0 || sourceIndex >= BitsOfByte)
                throw new ArgumentOutOfRangeException("Start bit is out of range.", "sourceIndex");

            if (destIndex < 0 || destIndex >= BitsOfByte)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "destIndex");

            if (length < 0 || length + destIndex > BitsOfByte)
                throw new ArgumentOutOfRangeException("End bit is out of range.", "length");

            source = BitHelper.GetBits(source, sourceIndex, length);

            Int32 i = 0;
            for (Int32 j = destIndex; j < length + destIndex; j++)
            {
                Int32 temp = 1 << i;
                if ((source & temp) == temp)
                {
                    dest = (Byte)(dest | (Byte)(1 << j));
                }
                else
                {
                    temp = 1 << j;
                    if ((dest & temp) == temp)
                    {
                        // Reached only when the bit is 1, so the XOR always clears it.
                        dest = (Byte)(dest ^ (Byte)(1 << j));
                    }
                }
                i++;
            }
        }
        #endregion
    }
}
