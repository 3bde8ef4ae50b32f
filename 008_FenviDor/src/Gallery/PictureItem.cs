/*
 * Pairs a picture description with a non-null tag object; the constructor rejects null for either
 * and stores both through private setters, so afterwards they can only be read back.
 */
using System;
using GraphicImages;

namespace Gallery
{
    internal class PictureItem
    {
        private PictureInfo pictureInfo;

        private object tag;

        public PictureInfo GetPictureInfo()
        {
            return this.pictureInfo;
        }

        private void SetPictureInfo(PictureInfo value)
        {
            this.pictureInfo = value;
        }

        public object GetTag()
        {
            return this.tag;
        }

        private void SetTag(object value)
        {
            this.tag = value;
        }

        public PictureItem([Torvoto.Annotations.NotNull] PictureInfo uniquePictureInfo, [Torvoto.Annotations.NotNull] object tag)
        {
            // The static helper defers to object.Equals, so this is true only when the argument is
            // null.
            if (PictureInfo.op_Equality(uniquePictureInfo, null))
            {
                throw new ArgumentNullException("uniquePictureInfo");
            }
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }
            this.SetPictureInfo(uniquePictureInfo);
            this.SetTag(tag);
        }
    }
}
