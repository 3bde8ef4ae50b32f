/*
 * Describes one image by its byte data, optional color, rounded size, image type and active flag,
 * and gives it value equality. The constructor rounds the size and derives a lowercase hex
 * checksum of the bytes once; Equals and GetHashCode then compare that checksum rather than the
 * byte arrays themselves.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Torvoto;
using FenviDor.Hmi.Models.Components;

namespace Imaging
{
    [Serializable]
    internal class PictureInfo : IEquatable<PictureInfo>
    {
        private readonly byte[] data;

        private readonly Color? color;

        private readonly ImageType imageType;

        private readonly double width;

        private readonly double height;

        private readonly bool isActive;

        private readonly string checksum;

        public byte[] GetData()
        {
            return this.data;
        }

        public Color? GetColor()
        {
            return this.color;
        }

        public ImageType GetImageType()
        {
            return this.imageType;
        }

        public double Width
        {
            get
            {
                return this.width;
            }
        }

        public double Height
        {
            get
            {
                return this.height;
            }
        }

        public bool GetIsActive()
        {
            return this.isActive;
        }

        public string GetChecksum()
        {
            return this.checksum;
        }

        public PictureInfo(byte[] data, Color? color, double width, double height, ImageType imageType, bool isActive)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            // The array is kept as passed, so the checksum reflects its content at construction
            // time only.
            this.data = data;
            this.color = color;
            // Math.Round defaults to banker's rounding: 99.6 becomes 100, 10.5 becomes 10 and 11.5
            // becomes 12, so sizes differing only in fractions can compare equal.
            this.width = Math.Round(width);
            this.height = Math.Round(height);
            this.imageType = imageType;
            // Must run after data is assigned, because ComputeChecksum reads it through GetData.
            this.checksum = this.ComputeChecksum();
            this.isActive = isActive;
        }

        private string ComputeChecksum()
        {
            // Each hash byte becomes two lowercase hex digits appended in order, so bytes 0x0A and
            // 0xFF give "0aff".
            return (new Crc32()).ComputeHash(this.GetData()).Aggregate(string.Empty, (string current, byte b) => current + b.ToString("x2").ToLower());
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if ((object)this == obj)
            {
                return true;
            }
            // Requires the exact type, so an instance of a subclass never equals a PictureInfo.
            if (obj.GetType() != typeof(PictureInfo))
            {
                return false;
            }
            return this.Equals((PictureInfo)obj);
        }

        public bool Equals(PictureInfo other)
        {
            if ((object)other == null)
            {
                return false;
            }
            if ((object)this == (object)other)
            {
                return true;
            }
            // The checksum stands in for the data bytes; width and height are compared for every
            // image type, including Svg.
            return other.GetColor().Equals(this.GetColor())
                && object.Equals(other.GetChecksum(), this.GetChecksum())
                && other.Width.Equals(this.Width)
                && other.Height.Equals(this.Height)
                && object.Equals(other.GetImageType(), this.GetImageType())
                && object.Equals(other.GetIsActive(), this.GetIsActive());
        }

        public override int GetHashCode()
        {
            Color? currentColor = this.GetColor();
            int hash = currentColor.HasValue ? currentColor.Value.GetHashCode() : 0;
            // Each field is folded in by multiplying by 397 and XOR-ing, with overflow wrapping
            // unless checked arithmetic is enabled.
            hash = hash * 397 ^ ((this.GetChecksum() != null) ? this.GetChecksum().GetHashCode() : 0);
            // Leaving size out for Svg only makes the hash coarser; objects that are equal still
            // have equal sizes and so still hash alike.
            if (this.GetImageType() != ImageType.Svg)
            {
                hash = hash * 397 ^ this.Width.GetHashCode();
                hash = hash * 397 ^ this.Height.GetHashCode();
            }
            hash = hash * 397 ^ this.GetImageType().GetHashCode();
            hash = hash * 397 ^ (this.GetIsActive() ? 1 : 0);
            return hash;
        }

        public static bool op_Equality(object a, object b)
        {
            // Two nulls are equal and a single null is not; otherwise the overridden Equals
            // decides.
            return object.Equals(a, b);
        }

        public static bool op_Inequality(object a, object b)
        {
            return !object.Equals(a, b);
        }
    }
}
