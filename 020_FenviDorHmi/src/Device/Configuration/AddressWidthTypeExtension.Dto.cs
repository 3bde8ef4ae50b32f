/*
 * Converts address width settings between the device enum and its Dto counterpart, and gives the
 * number of words an address of a given width spans. ToDto and FromDto pair all ten members by
 * name and throw InvalidCastException for any other value. GetWordCount works only on the device
 * enum and answers just for Bit, Word, DWord, Address32rev and QWord, throwing for every other
 * width.
 */
namespace FenviDor.Hmi.Device.Configuration
{
    using System;
    using global::FenviDor.Hmi.Address;

    /// <summary>
    /// Class AddressWidthTypeExtension.
    /// </summary>
    public static class AddressWidthTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="addressWidthType">Type of the address width.</param>
        /// <returns>AddressWidthTypeDto.</returns>
        public static AddressWidthTypeDto ToDto(this AddressWidthType addressWidthType)
        {
            // Member-to-member mapping, so the two enums may number their members differently
            // without affecting the result.
            switch (addressWidthType)
            {
                case AddressWidthType.Bit:
                    return AddressWidthTypeDto.Bit;
                case AddressWidthType.Word:
                    return AddressWidthTypeDto.Word;
                case AddressWidthType.DWord:
                    return AddressWidthTypeDto.DWord;
                case AddressWidthType.QWord:
                    return AddressWidthTypeDto.QWord;
                case AddressWidthType.Custom:
                    return AddressWidthTypeDto.Custom;
                case AddressWidthType.None:
                    return AddressWidthTypeDto.None;
                case AddressWidthType.Byte:
                    return AddressWidthTypeDto.Byte;
                case AddressWidthType.Auto:
                    return AddressWidthTypeDto.Auto;
                case AddressWidthType.Float:
                    return AddressWidthTypeDto.Float;
                // Address32rev is passed through as itself; this method does not relate it to
                // DWord, only GetWordCount does.
                case AddressWidthType.Address32rev:
                    return AddressWidthTypeDto.Address32rev;
            }

            throw new InvalidCastException("unknown type:"
                + addressWidthType.GetType()?.ToString()
                + "."
                + addressWidthType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <returns>AddressWidthType.</returns>
        public static AddressWidthType FromDto(this AddressWidthTypeDto dto)
        {
            // Reverse of ToDto over the same ten members; a member added to one enum but not
            // listed here makes FromDto throw for it.
            switch (dto)
            {
                case AddressWidthTypeDto.Bit:
                    return AddressWidthType.Bit;
                case AddressWidthTypeDto.Word:
                    return AddressWidthType.Word;
                case AddressWidthTypeDto.DWord:
                    return AddressWidthType.DWord;
                case AddressWidthTypeDto.QWord:
                    return AddressWidthType.QWord;
                case AddressWidthTypeDto.Custom:
                    return AddressWidthType.Custom;
                case AddressWidthTypeDto.None:
                    return AddressWidthType.None;
                case AddressWidthTypeDto.Byte:
                    return AddressWidthType.Byte;
                case AddressWidthTypeDto.Auto:
                    return AddressWidthType.Auto;
                case AddressWidthTypeDto.Float:
                    return AddressWidthType.Float;
                case AddressWidthTypeDto.Address32rev:
                    return AddressWidthType.Address32rev;
            }

            throw new InvalidCastException("unknown type:"
                + dto.GetType()?.ToString()
                + "."
                + dto.ToString());
        }

        /// <summary>
        /// Gets the word count.
        /// </summary>
        /// <param name="addressWidthType">Type of the address width.</param>
        /// <returns>System.Int32.</returns>
        public static int GetWordCount(this AddressWidthType addressWidthType)
        {
            var retVal = 0x01;
            // Counts in words: Bit and Word both take one, so a single bit still counts as a whole
            // word here; DWord and Address32rev take two; QWord takes four.
            switch (addressWidthType)
            {
                case AddressWidthType.Bit:
                case AddressWidthType.Word:
                    retVal = 0x01;
                    break;
                case AddressWidthType.DWord:
                // Address32rev is grouped with DWord, so it reports 2 like any other double-width
                // address.
                case AddressWidthType.Address32rev:
                    retVal = 0x02;
                    break;
                case AddressWidthType.QWord:
                    retVal = 0x04;
                    break;
                // Custom, None, Byte, Auto and Float have no case and reach default, so asking for
                // their word count throws InvalidCastException instead of returning a number.
                default:
                    throw new InvalidCastException("unknown type:"
                        + addressWidthType.GetType()?.ToString()
                        + "."
                        + addressWidthType.ToString());
            }

            // Example: GetWordCount on AddressWidthType.QWord sets retVal to 0x04 and returns 4;
            // on AddressWidthType.Float it never gets here.
            return retVal;
        }

        #endregion Public methods
    }
}
