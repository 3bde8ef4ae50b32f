/*
 * Holds an immutable description of an image: raw bytes, optional background, type, rounded size,
 * cache flag and a CRC32 checksum. The checksum is computed once in the constructor. Equality
 * compares the checksum instead of the bytes, together with the other fields. The hash code mixes
 * the same fields with a 397 multiplier.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Torvoto;
using FenviDor.Hmi.Models.Components;
namespace ImageDescriptors
{
    internal class PictureDescriptor : IEquatable<PictureDescriptor>
    {
        /// <summary>
        /// Stored and returned by reference, so changing the array after construction leaves the
        /// checksum out of step with the bytes.
        /// </summary>
        private readonly byte[] data;

        private readonly Color? background;

        private readonly ImageType imageType;

        private readonly double width;

        private readonly double height;

        private readonly bool useCache;

        /// <summary>
        /// Lowercase hex text of the CRC32 hash bytes.
        /// </summary>
        private readonly string checksum;

        public byte[] GetImageData()
        {
           return this.data;
        }

        public Color? GetBackground()
        {
           return this.background;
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

        public bool GetUseCache()
        {
           return this.useCache;
        }

        public string GetChecksum()
        {
           return this.checksum;
        }

        public PictureDescriptor(byte[] bytesSourceData, Color? color, double width, double height, ImageType sourceType, bool isEditorSupported
        )
        {
            // Null data is rejected because the checksum needs bytes to hash.
            if (bytesSourceData == null)
            {
                throw new ArgumentNullException("data");
            }
            this.data = bytesSourceData;
            this.background = color;
            // Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4, and sizes
            // that round alike compare equal.
            this.width = Math.Round(width);
            this.height = Math.Round(height);
            this.imageType = sourceType;
            // Must come after data is assigned, since ComputeChecksum reads it through
            // GetImageData.
            this.checksum = ComputeChecksum();
            this.useCache = isEditorSupported;
        }

        private string ComputeChecksum()
        {
           // Each hash byte becomes two hex digits, so bytes 0x0A and 0xFF give "0aff".
           return new Crc32().ComputeHash(this.GetImageData()).Aggregate(string.Empty, (current, b) => current + b.ToString("x2").ToLower());
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required, so an instance of a derived type never equals a
            // PictureDescriptor.
            if (obj.GetType() != typeof(PictureDescriptor))
            {
                return false;
            }
            return Equals((PictureDescriptor)obj);
        }

        public bool Equals(PictureDescriptor other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The bytes themselves are not compared: equal checksums stand for equal content,
            // while any difference in background, size, type or cache flag makes descriptors
            // unequal.
            return other.GetBackground().Equals(this.GetBackground())
                && object.Equals(other.GetChecksum(), this.GetChecksum())
                && other.Width.Equals(this.Width)
                && other.Height.Equals(this.Height)
                && object.Equals(other.GetImageType(), this.GetImageType())
                && object.Equals(other.GetUseCache(), this.GetUseCache());
        }

        public override int GetHashCode()
        {
            Color? color = this.GetBackground();
            int num = color.HasValue ? color.Value.GetHashCode() : 0;
            num = (num * 397 ^ ((this.GetChecksum() != null) ? this.GetChecksum().GetHashCode() : 0));
            // SVG images leave size out of the hash. Equals still compares size, so equal
            // descriptors keep equal hashes.
            if (this.GetImageType() != ImageType.Svg)
            {
                num = (num * 397 ^ this.Width.GetHashCode());
                num = (num * 397 ^ this.Height.GetHashCode());
            }
            num = (num * 397 ^ this.GetImageType().GetHashCode());
            num = (num * 397 ^ this.GetUseCache().GetHashCode());
            return num;
        }

        public static bool operator ==(PictureDescriptor left, PictureDescriptor right)
        {
            // object.Equals treats two nulls as equal and one null as unequal before calling the
            // instance Equals.
            return object.Equals(left, right);
        }

        public static bool operator !=(PictureDescriptor left, PictureDescriptor right)
        {
            return !object.Equals(left, right);
        }
    }
}
