/*
 * Stores a number-base choice together with an unsigned minimum, maximum and value, and copies all
 * four to and from a HexDecOctInfoDto. Nothing enforces that the value lies between the minimum
 * and maximum, so a record with Minimum 10, Maximum 5 and Value 20 loads and saves unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class HexDecOctModel : ModelBaseModel
    {
        public HexTypeDto HexType { get; set; }

        public uint Minimum { get; set; }

        public uint Maximum { get; set; }

        public uint Value { get; set; }

        [NotNull]
        public static HexDecOctModel Load([NotNull] HexDecOctInfoDto hexDecOctInfoDto)
        {
            if (hexDecOctInfoDto == null)
            {
                throw new ArgumentNullException("hexDecOctInfoDto");
            }
            var d = new HexDecOctModel();
            d.LoadCore(hexDecOctInfoDto);
            return d;
        }

        /// <summary>
        /// Has no null check of its own and is only reached through Load, which checks first.
        /// </summary>
        private void LoadCore([NotNull] HexDecOctInfoDto hexDecOctInfoDto)
        {
            HexType = hexDecOctInfoDto.HexType;
            Minimum = hexDecOctInfoDto.Minimum;
            Maximum = hexDecOctInfoDto.Maximum;
            Value = hexDecOctInfoDto.Value;
        }

        /// <summary>
        /// Overwrites all four fields of the caller's record without validating them.
        /// </summary>
        public void Save([NotNull] HexDecOctInfoDto hexDecOctInfoDto)
        {
            if (hexDecOctInfoDto == null)
            {
                throw new ArgumentNullException("hexDecOctInfoDto");
            }
            hexDecOctInfoDto.HexType = HexType;
            hexDecOctInfoDto.Minimum = Minimum;
            hexDecOctInfoDto.Maximum = Maximum;
            hexDecOctInfoDto.Value = Value;
        }
    }
}
