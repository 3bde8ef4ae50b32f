namespace Torvoto
{
    /// <summary>
    /// Class for setting and getting and analyzing single bit in an unsigned integer value.
    /// </summary>
    public static class BitHelper
    {
        /// <summary>
        /// 无符号整型宽度
        /// </summary>
        private const int BitsOfUInt32 = 32;
        /// <summary>
        /// unsigned short (16) short 宽度
        /// </summary>
        private const int BitsOfUInt16 = 16;
        /// <summary>
        /// char 宽度
        /// </summary>
        private const int BitsOfByte = 8;

        /// <summary>
        /// 按照表达式：输入值非0即1的方式，计算一个值有多少比特
        /// </summary>
        /// <param name="input">输入的值</param>
        /// <returns>该输入值需要多少比特才能表达</returns>
        public static int SizeOf(uint input)
        {
            // Returns the 1-based position of the highest set bit, so 0 gives 0, 1 gives 1 and
            // 0x80000000 gives 32. Example: 6 (binary 110) gives 3.
            int result = 0;

            switch (input)
            {
                case 0:
                    result = 0;
                    break;
                case 1:
                    result = 1;
                    break;
                default:
                    // The loop stops at i = 2 because the value 1 is handled by its own case, and
                    // every other nonzero input has a set bit at position 2 or above.
                    for (int i = BitsOfUInt32; i > 1; i--)
                    {
                        uint flag = (uint)(1 << (i - 1));
                        if ((input & flag) == flag)
                        {
                            result = i;
                            break;
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Can be used to test if a bit is off.
        /// 判断一个比特位是否关闭
        /// </summary>
        /// <param name="input">Value to analyze the bit of.</param>
        /// <param name="index">The index of the bit to analyze.</param>
        /// <returns>True if bit at position is off, otherwise false.</returns>
        public static bool IsBitOff(uint input, int index)
        {
            // Any index outside 0..31 throws from GetBits before the bit is tested.
            return GetBit(input, index) == 0;
        }

        /// <summary>
        /// Can be used to test if a bit is on.
        /// 判断一个比特位是否开启
        /// </summary>
        /// <param name="input">Value to analyze the bit of.</param>
        /// <param name="index">The index of the bit to analyze.</param>
        /// <returns>True if bit at position is on, otherwise false.</returns>
        public static bool IsBitOn(uint input, int index)
        {
            return GetBit(input, index) == 1;
        }

        /// <summary>
        /// Can be used to get a bit at a given index.
        /// 获取指定比特位的值
        /// </summary>
        /// <param name="input">The value to get the bit of.</param>
        /// <param name="index">The index of the bit to get.</param>
        /// <returns>Uint with value 0 or 1 indicating if the bit is off or on.</returns>
        public static uint GetBit(uint input, int index)
        {
            return GetBits(input, index, 1);
        }

        /// <summary>
        /// Can be used to get bits at a given index and length.
        /// 获取指定比特位起始和长度的值
        /// </summary>
        /// <param name="input">The value to get the bits of.</param>
        /// <param name="index">The zero-based index of the first bit to get.</param>
        /// <param name="length">The length of bits to get, starting from index.</param>
        /// <returns>Uint with the value of the bits retrieved.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static uint GetBits(uint input, int index, int length)
        {
            // the index and length should be based on the bit index style.
            // there are 32 bits in uint.
            // test index and length
            if (index < 0 || index >= BitsOfUInt32)
            {
                throw new System.ArgumentOutOfRangeException("Start bit is out of range.", "index");
            }

            // A length of 0 is allowed and returns 0. The range index + length may reach exactly
            // 32.
            if (length < 0 || length + index > BitsOfUInt32)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "length");
            }

            int result = 0;
            int j = 0;
            // The loop reads at most SizeOf(input) bits, so an input of 0 always gives 0 without
            // testing any mask.
            int size = SizeOf(input);

            // find bits between indexes in source, and set them in dest (at index of 0).
            for (int i = index; i < length + index && j < size; j++, i++)
            {
                // create the mask
                // 将一个1左移i位，即指定位值
                uint mask = (uint)(1 << i);

                // check if this bit in source is on and needs to be moved to dest.
                if ((input & mask) == mask)
                {
                    // move it
                    result |= 1 << j;
                }
            }

            return (uint)result;
        }

        /// <summary>
        /// Can be used to turn a bit at a given index off.
        /// 关闭一个比特位标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to turn off.</param>
        public static void SetBitOff(ref uint input, int index)
        {
            SetBit(ref input, index, 0);
        }

        /// <summary>
        /// Can be used to turn a bit at a given index on.
        /// 开启一个比特位标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the but to turn on.</param>
        public static void SetBitOn(ref uint input, int index)
        {
            SetBit(ref input, index, 1);
        }

        /// <summary>
        /// Can be used to change a bit off to on, and on to off at a index.
        /// 变换一个比特位的开或者关标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the but to change.</param>
        public static void ChangeBit(ref uint input, int index)
        {
            // The index is only checked against the upper bound here.
            if (index >= BitsOfUInt32)
            {
                throw new System.ArgumentOutOfRangeException("index");
            }

            // exclusive or (XOR) inputs return true if the two inputs are not the same.
            input = input ^ (uint)(1 << index);
        }

        /// <summary>
        /// Can be used to set a bit at an index.
        /// 开启或者关闭一个比特位标志
        /// </summary>
        /// <param name="dest">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to change.</param>
        /// <param name="value">0 or 1 to indicate off or on.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        public static void SetBit(ref uint dest, int index, uint value)
        {
            // Only bit 0 of value is used, so any even value clears the bit and any odd value sets
            // it.
            SetBits(ref dest, index, 1, value);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in the dest value.
        /// 从一个起始比特位开启或者关闭标志位
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="startIndex">The start index of the bits to change.</param>
        /// <param name="lenght">The length of the bits to change.</param>
        /// <param name="value">The value to take them from.</param>
        public static void SetBits(ref uint dest, int startIndex, int lenght, int value)
        {
            // The int value is cast to uint, so a negative value keeps its two's-complement bits.
            // Only the low lenght bits are copied.
            SetBits(ref dest, (uint)value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in the dest value.
        /// 改变起始位置和长度的比特位信息
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="startIndex">The start index of the bits to change.</param>
        /// <param name="lenght">The length of the bits to change.</param>
        /// <param name="value">The value to take them from.</param>
        public static void SetBits(ref uint dest, int startIndex, int lenght, uint value)
        {
            SetBits(ref dest, value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in a dest value 
        /// from bits in a certain index and length in a source value.
        /// 改变一个比特位范围的值
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="source">The value to take them from.</param>
        /// <param name="destIndex">The start index of the bits to change.</param>
        /// <param name="sourceIndex">The start index of the bits to take.</param>
        /// <param name="length">The length of the bits to change.</param>
        public static void SetBits(ref uint dest, uint source, int destIndex, int sourceIndex, int length)
        {
            // the index and length should be based on the bit index style.
            // there are 32 bits in uint.
            // test index and length
            if (sourceIndex < 0 || sourceIndex >= BitsOfUInt32)
            {
                throw new System.ArgumentOutOfRangeException("Start bit is out of range.", "sourceIndex");
            }

            if (destIndex < 0 || destIndex >= BitsOfUInt32)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "destIndex");
            }

            // The length is only checked against the destination range. Past that point, GetBits
            // enforces that sourceIndex + length stays within 32 bits.
            if (length < 0 || length + destIndex > BitsOfUInt32)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "length");
            }

            // i is the destination bit and j the source bit after the source has been shifted down
            // to bit 0.
            int i;

            // get those bits off
            source = GetBits(source, sourceIndex, length);
            int j = 0;

            // find bits in source, and set them in dest (at destIndex).
            for (i = destIndex; i < length + destIndex; i++)
            {
                // mask of the bit in source
                uint flag = (uint)(1 << j);

                // put it in dest
                if ((source & flag) == flag)
                {
                    // turn dest bit on
                    dest |= (uint)(1 << i);
                }
                else
                {
                    // check if this bit in s is on and needs to be turned off.
                    uint t = (uint)(1 << i);

                    // destination is on, but source is off
                    if ((dest & t) == t)
                    {
                        // XOR clears the bit here only because the test above has just confirmed
                        // it is set.
                        dest ^= (uint)(1 << i);
                    }
                }

                j++;
            }
        }

        /// <summary>
        /// 按照表达式：输入值非0即1的方式，计算一个值有多少比特
        /// </summary>
        /// <param name="input">输入的值</param>
        /// <returns>该输入值需要多少比特才能表达</returns>
        public static int SizeOf(ushort input)
        {
            int result = 0;

            switch (input)
            {
                case 0:
                    result = 0;
                    break;
                case 1:
                    result = 1;
                    break;
                default:
                    // Position 1 is covered by case 1, so the search ends at bit 2.
                    for (int i = BitsOfUInt16; i > 1; i--)
                    {
                        ushort flag = (ushort)(1 << (i - 1));
                        if ((input & flag) == flag)
                        {
                            result = i;
                            break;
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Can be used to test if a bit is off.
        /// 判断一个比特位是否关闭
        /// </summary>
        /// <param name="input">Value to analyze the bit of.</param>
        /// <param name="index">The index of the bit to analyze.</param>
        /// <returns>True if bit at position is off, otherwise false.</returns>
        public static bool IsBitOff(ushort input, int index)
        {
            return GetBit(input, index) == 0;
        }

        /// <summary>
        /// Can be used to test if a bit is on.
        /// 判断一个比特位是否开启
        /// </summary>
        /// <param name="input">Value to analyze the bit of.</param>
        /// <param name="index">The index of the bit to analyze.</param>
        /// <returns>True if bit at position is on, otherwise false.</returns>
        public static bool IsBitOn(ushort input, int index)
        {
            return GetBit(input, index) == 1;
        }

        /// <summary>
        /// Can be used to get a bit at a given index.
        /// 获取指定比特位的值
        /// </summary>
        /// <param name="input">The value to get the bit of.</param>
        /// <param name="index">The index of the bit to get.</param>
        /// <returns>ushort with value 0 or 1 indicating if the bit is off or on.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static ushort GetBit(ushort input, int index)
        {
            return GetBits(input, index, 1);
        }

        /// <summary>
        /// Can be used to get bits at a given index and length.
        /// 获取指定比特位起始和长度的值
        /// </summary>
        /// <param name="input">The value to get the bits of.</param>
        /// <param name="index">The zero-based index of the first bit to get.</param>
        /// <param name="length">The length of bits to get, starting from index.</param>
        /// <returns>ushort with the value of the bits retrieved.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static ushort GetBits(ushort input, int index, int length)
        {
            // the index and length should be based on the bit index style.
            // there are 16 bits in ushort.
            // test index and length
            if (index < 0 || index >= BitsOfUInt16)
            {
                throw new System.ArgumentOutOfRangeException("Start bit is out of range.", "index");
            }

            // index + length may equal 16. A length of 0 returns 0.
            if (length < 0 || length + index > BitsOfUInt16)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "length");
            }

            int result = 0;
            int j = 0;
            // The loop copies no more than SizeOf(input) bits, and an input of 0 yields 0.
            int size = SizeOf(input);

            // find bits between indexes in source, and set them in dest (at index of 0).
            for (int i = index; i < length + index && j < size; j++, i++)
            {
                // create the mask
                // 将一个1左移i位，即指定位值
                int mask = 1 << i;

                // check if this bit in source is on and needs to be moved to dest.
                if ((input & mask) == mask)
                {
                    // move it
                    result |= 1 << j;
                }
            }

            return (ushort)result;
        }

        /// <summary>
        /// Can be used to turn a bit at a given index off.
        /// 关闭一个比特位标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to turn off.</param>
        public static void SetBitOff(ref ushort input, int index)
        {
            SetBit(ref input, index, 0);
        }

        /// <summary>
        /// Can be used to turn a bit at a given index on.
        /// 开启一个比特位标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the but to turn on.</param>
        public static void SetBitOn(ref ushort input, int index)
        {
            SetBit(ref input, index, 1);
        }

        /// <summary>
        /// Can be used to change a bit off to on, and on to off at a index.
        /// 变换一个比特位的开或者关标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the but to change.</param>
        public static void ChangeBit(ref ushort input, int index)
        {
            // Only the upper bound of index is checked before the shift.
            if (index >= BitsOfUInt16)
            {
                throw new System.ArgumentOutOfRangeException("index");
            }

            // exclusive or (XOR) inputs return true if the two inputs are not the same.
            input = (ushort)(input ^ (ushort)(1 << index));
        }

        /// <summary>
        /// Can be used to set a bit at an index.
        /// 开启或者关闭一个比特位标志
        /// </summary>
        /// <param name="dest">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to change.</param>
        /// <param name="value">0 or 1 to indicate off or on.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        public static void SetBit(ref ushort dest, int index, ushort value)
        {
            SetBits(ref dest, index, 1, value);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in the dest value.
        /// 从一个起始比特位开启或者关闭标志位
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="startIndex">The start index of the bits to change.</param>
        /// <param name="lenght">The length of the bits to change.</param>
        /// <param name="value">The value to take them from.</param>
        public static void SetBits(ref ushort dest, int startIndex, int lenght, int value)
        {
            // The int value is truncated to its low 16 bits before the copy.
            SetBits(ref dest, (ushort)value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in the dest value.
        /// 改变起始位置和长度的比特位信息
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="startIndex">The start index of the bits to change.</param>
        /// <param name="lenght">The length of the bits to change.</param>
        /// <param name="value">The value to take them from.</param>
        public static void SetBits(ref ushort dest, int startIndex, int lenght, ushort value)
        {
            SetBits(ref dest, value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in a dest value 
        /// from bits in a certain index and length in a source value.
        /// 改变一个比特位范围的值
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="source">The value to take them from.</param>
        /// <param name="destIndex">The start index of the bits to change.</param>
        /// <param name="sourceIndex">The start index of the bits to take.</param>
        /// <param name="length">The length of the bits to change.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If destIndex i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If sourceIndex i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static void SetBits(ref ushort dest, ushort source, int destIndex, int sourceIndex, int length)
        {
            // the index and length should be based on the bit index style.
            // there are 16 bits in ushort.
            // test index and length
            if (sourceIndex < 0 || sourceIndex >= BitsOfUInt16)
            {
                throw new System.ArgumentOutOfRangeException("Start bit is out of range.", "sourceIndex");
            }

            if (destIndex < 0 || destIndex >= BitsOfUInt16)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "destIndex");
            }

            // Before any bit is written, the destination range must fit within 16 bits, and the
            // source range is checked again inside GetBits.
            if (length < 0 || length + destIndex > BitsOfUInt16)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "length");
            }

            int i;

            // get those bits off
            source = GetBits(source, sourceIndex, length);
            int j = 0;

            // find bits in source, and set them in dest (at destIndex).
            for (i = destIndex; i < length + destIndex; i++)
            {
                // mask of the bit in source
                int flag = 1 << j;

                // put it in dest
                if ((source & flag) == flag)
                {
                    // turn dest bit on
                    dest |= (ushort)(1 << i);
                }
                else
                {
                    // check if this bit in s is on and needs to be turned off.
                    int t = 1 << i;

                    // destination is on, but source is off
                    if ((dest & t) == t)
                    {
                        // XOR turns the bit off only because the test above has shown it is on.
                        dest ^= (ushort)(1 << i);
                    }
                }

                j++;
            }
        }

        /// <summary>
        /// 按照表达式：输入值非0即1的方式，计算一个值有多少比特
        /// </summary>
        /// <param name="input">输入的值</param>
        /// <returns>该输入值需要多少比特才能表达</returns>
        public static int SizeOf(byte input)
        {
            int result = 0;

            switch (input)
            {
                case 0:
                    result = 0;
                    break;
                case 1:
                    result = 1;
                    break;
                default:
                    // The value 1 is handled by case 1, so the search stops at bit 2.
                    for (int i = BitsOfByte; i > 1; i--)
                    {
                        byte flag = (byte)(1 << (i - 1));
                        if ((input & flag) == flag)
                        {
                            result = i;
                            break;
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Can be used to test if a bit is off.
        /// 判断一个比特位是否关闭
        /// </summary>
        /// <param name="input">Value to analyze the bit of.</param>
        /// <param name="index">The index of the bit to analyze.</param>
        /// <returns>True if bit at position is off, otherwise false.</returns>
        public static bool IsBitOff(byte input, int index)
        {
            return GetBit(input, index) == 0;
        }

        /// <summary>
        /// Can be used to test if a bit is on.
        /// 判断一个比特位是否开启
        /// </summary>
        /// <param name="input">Value to analyze the bit of.</param>
        /// <param name="index">The index of the bit to analyze.</param>
        /// <returns>True if bit at position is on, otherwise false.</returns>
        public static bool IsBitOn(byte input, int index)
        {
            return GetBit(input, index) == 1;
        }

        /// <summary>
        /// Can be used to get a bit at a given index.
        /// 获取指定比特位的值
        /// </summary>
        /// <param name="input">The value to get the bit of.</param>
        /// <param name="index">The index of the bit to get.</param>
        /// <returns>byte with value 0 or 1 indicating if the bit is off or on.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static byte GetBit(byte input, int index)
        {
            return GetBits(input, index, 1);
        }

        /// <summary>
        /// Can be used to get bits at a given index and length.
        /// 获取指定比特位起始和长度的值
        /// </summary>
        /// <param name="input">The value to get the bits of.</param>
        /// <param name="index">The zero-based index of the first bit to get.</param>
        /// <param name="length">The length of bits to get, starting from index.</param>
        /// <returns>byte with the value of the bits retrieved.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static byte GetBits(byte input, int index, int length)
        {
            // the index and length should be based on the bit index style.
            // there are 8 bits in byte.
            // test index and length
            if (index < 0 || index >= BitsOfByte)
            {
                throw new System.ArgumentOutOfRangeException("Start bit is out of range.", "index");
            }

            // index + length may reach exactly 8. A length of 0 returns 0.
            if (length < 0 || length + index > BitsOfByte)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "length");
            }

            int result = 0;
            int j = 0;
            // At most SizeOf(input) bits are read, so an input of 0 always returns 0.
            int size = SizeOf(input);

            // find bits between indexes in source, and set them in dest (at index of 0).
            for (int i = index; i < length + index && j < size; j++, i++)
            {
                // create the mask
                // 将一个1左移i位，即指定位值
                int mask = 1 << i;

                // check if this bit in source is on and needs to be moved to dest.
                if ((input & mask) == mask)
                {
                    // move it
                    result |= 1 << j;
                }
            }

            return (byte)result;
        }

        /// <summary>
        /// Can be used to turn a bit at a given index off.
        /// 关闭一个比特位标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to turn off.</param>
        public static void SetBitOff(ref byte input, int index)
        {
            SetBit(ref input, index, 0);
        }

        /// <summary>
        /// Can be used to turn a bit at a given index on.
        /// 开启一个比特位标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the but to turn on.</param>
        public static void SetBitOn(ref byte input, int index)
        {
            SetBit(ref input, index, 1);
        }

        /// <summary>
        /// Can be used to change a bit off to on, and on to off at a index.
        /// 变换一个比特位的开或者关标志
        /// </summary>
        /// <param name="input">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to change.</param>
        public static void ChangeBit(ref byte input, int index)
        {
            // Only the upper bound of index is checked before the shift.
            if (index >= BitsOfByte)
            {
                throw new System.ArgumentOutOfRangeException("index");
            }

            // exclusive or (XOR) inputs return true if the two inputs are not the same.
            input = (byte)(input ^ (byte)(1 << index));
        }

        /// <summary>
        /// Can be used to set a bit at an index.
        /// 开启或者关闭一个比特位标志
        /// </summary>
        /// <param name="dest">The value to set the bit of.</param>
        /// <param name="index">The index of the bit to change.</param>
        /// <param name="value">0 or 1 to indicate off or on.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If index i out of range.</exception>
        public static void SetBit(ref byte dest, int index, byte value)
        {
            SetBits(ref dest, index, 1, value);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in the dest value.
        /// 从一个起始比特位开启或者关闭标志位
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="startIndex">The start index of the bits to change.</param>
        /// <param name="lenght">The length of the bits to change.</param>
        /// <param name="value">The value to take them from.</param>
        public static void SetBits(ref byte dest, int startIndex, int lenght, int value)
        {
            // The int value is truncated to its low 8 bits before the copy.
            SetBits(ref dest, (byte)value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in the dest value.
        /// 改变起始位置和长度的比特位信息
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="startIndex">The start index of the bits to change.</param>
        /// <param name="lenght">The length of the bits to change.</param>
        /// <param name="value">The value to take them from.</param>
        public static void SetBits(ref byte dest, int startIndex, int lenght, byte value)
        {
            SetBits(ref dest, value, startIndex, 0, lenght);
        }

        /// <summary>
        /// Can be used to set bits in a certain index and lenght in a dest value 
        /// from bits in a certain index and length in a source value.
        /// 改变一个比特位范围的值
        /// </summary>
        /// <param name="dest">The value to set the bits of.</param>
        /// <param name="source">The value to take them from.</param>
        /// <param name="destIndex">The start index of the bits to change.</param>
        /// <param name="sourceIndex">The start index of the bits to take.</param>
        /// <param name="length">The length of the bits to change.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If destIndex i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If sourceIndex i out of range.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">If length is out of range.</exception>
        public static void SetBits(ref byte dest, byte source, int destIndex, int sourceIndex, int length)
        {
            // the index and length should be based on the bit index style.
            // there are 8 bits in byte.
            // test index and length
            if (sourceIndex < 0 || sourceIndex >= BitsOfByte)
            {
                throw new System.ArgumentOutOfRangeException("Start bit is out of range.", "sourceIndex");
            }

            if (destIndex < 0 || destIndex >= BitsOfByte)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "destIndex");
            }

            // The destination range must fit in 8 bits. GetBits checks the source range when it
            // runs.
            if (length < 0 || length + destIndex > BitsOfByte)
            {
                throw new System.ArgumentOutOfRangeException("End bit is out of range.", "length");
            }

            int i;

            // get those bits off
            source = GetBits(source, sourceIndex, length);
            int j = 0;

            // find bits in source, and set them in dest (at destIndex).
            for (i = destIndex; i < length + destIndex; i++)
            {
                // mask of the bit in source
                int flag = 1 << j;

                // put it in dest
                if ((source & flag) == flag)
                {
                    // turn dest bit on
                    dest |= (byte)(1 << i);
                }
                else
                {
                    // check if this bit in s is on and needs to be turned off.
                    int t = 1 << i;

                    // destination is on, but source is off
                    if ((dest & t) == t)
                    {
                        // XOR clears the bit here because the test above has just shown it is set.
                        dest ^= (byte)(1 << i);
                    }
                }

                j++;
            }
        }
    }
}
