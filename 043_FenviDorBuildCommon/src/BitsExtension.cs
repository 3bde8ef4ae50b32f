using Torvoto;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// Bit fields of flag words, as extension methods over <see cref="BitHelper"/>.
    /// </summary>
    public static class BitsExtension
    {
        /// <summary>
        /// The count bits from bit startPosition up (bit 0 is the lowest), shifted down to bit 0.
        /// </summary>
        public static uint GetBits(this uint value, int startPosition, int count)
        {
            return BitHelper.GetBits(value, startPosition, count);
        }

        /// <inheritdoc cref="GetBits(uint, int, int)"/>
        public static ushort GetBits(this ushort value, int startPosition, int count)
        {
            return BitHelper.GetBits(value, startPosition, count);
        }
    }
}
