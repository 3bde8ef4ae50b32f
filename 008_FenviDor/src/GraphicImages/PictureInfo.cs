/*
 * Describes a picture by its raw bytes, optional color, rounded size, image type and enabled flag,
 * and gives it value equality. The constructor rounds the size and derives a hex checksum from the
 * bytes once. Equality and hashing then compare that checksum rather than the bytes.
 */
using System;
using System.Linq;
using System.Windows.Media;

using Torvoto;
using FenviDor.Hmi.Models.Components;

namespace GraphicImages {
    [Serializable]
    internal class PictureInfo: IEquatable<PictureInfo> {
        /// <summary>
        /// Stored as passed in; the checksum is taken from it only in the constructor, so later
        /// edits to the array do not affect equality or hashing.
        /// </summary>
        private readonly byte[] data;
        private readonly Color? color;
        private readonly ImageType imageType;

        public byte[] GetData() {
            return data;
        }

        public Color? GetColor() {
            return color;
        }

        public ImageType GetImageType() {
            return imageType;
        }

        private readonly double width;

        public double Width {
            get => width;
        }

        private readonly double height;

        public double Height {
            get => height;
        }

        private readonly bool isEnabled;

        public bool GetIsEnabled() {
            return isEnabled;
        }

        private readonly string checksum;

        public string GetChecksum() {
            return checksum;
        }

        public PictureInfo(byte[] data, Color? color, double width, double height, ImageType imageType,
            bool isEnabled) {
            if (data == null) {
                throw new ArgumentNullException(nameof(data));
            }

            this.data = data;
            this.color = color;
            // Rounding makes sizes that differ by fractions compare equal: 99.6 and 100.4 both
            // become 100. Math.Round's default sends halves to even, so 10.5 gives 10.
            this.width = Math.Round(width);
            this.height = Math.Round(height);
            this.imageType = imageType;
            checksum = ComputeChecksum();
            this.isEnabled = isEnabled;
        }

        private string ComputeChecksum() {
            // Each hash byte becomes two lowercase hex digits, joined in order, so bytes 0x0A,
            // 0xFF give "0aff".
            return new Crc32().ComputeHash(GetData())
                .Aggregate(string.Empty, (current, b) => current + b.ToString("x2").ToLower());
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // Exact type match, so an instance of a derived type never equals a PictureInfo.
            if (obj.GetType() != typeof(PictureInfo)) {
                return false;
            }

            return Equals((PictureInfo) obj);
        }

        public bool Equals(PictureInfo other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Pixel bytes are compared only through their checksums.
            return other.GetColor().Equals(GetColor())
                && Equals(other.GetChecksum(), GetChecksum())
                && other.Width.Equals(Width)
                && other.Height.Equals(Height)
                && other.GetImageType() == GetImageType()
                && other.GetIsEnabled() == GetIsEnabled();
        }

        public override int GetHashCode() {
            unchecked {
                Color? colorValue = GetColor();
                int hash = colorValue.HasValue ? colorValue.Value.GetHashCode() : 0;
                hash = hash * 397 ^ (GetChecksum() != null ? GetChecksum().GetHashCode() : 0);
                // Leaving size out for CanvasBrush keeps equal objects hashing alike, because
                // Equals still checks size.
                if (GetImageType() != ImageType.CanvasBrush) {
                    hash = hash * 397 ^ Width.GetHashCode();
                    hash = hash * 397 ^ Height.GetHashCode();
                }

                hash = hash * 397 ^ GetImageType().GetHashCode();
                hash = hash * 397 ^ (GetIsEnabled() ? 1 : 0);
                return hash;
            }
        }

        /// <summary>
        /// A named static method, not an overloaded operator; object.Equals returns true when both
        /// are null and otherwise calls the overrides above.
        /// </summary>
        public static bool op_Equality(object a, object b) {
            return Equals(a, b);
        }

        public static bool op_Inequality(object a, object b) {
            return !Equals(a, b);
        }
    }
}
