/*
 * Pairs a PictureInfo with a tag object and rejects null for either. Both values are fixed after
 * construction because the setters are private.
 */
using System;

using Torvoto.Annotations;
using GraphicImages;

namespace PictureTagging {
    internal class TaggedPicture {
        private PictureInfo pictureInfo;

        public PictureInfo GetPictureInfo() {
            return pictureInfo;
        }

        private void SetPictureInfo(PictureInfo value) {
            pictureInfo = value;
        }

        private object tag;

        public object GetTag() {
            return tag;
        }

        private void SetTag(object value) {
            tag = value;
        }

        public TaggedPicture(
            [NotNull] PictureInfo uniquePictureInfo,
            [NotNull] object tag) {
            // object.Equals(null, null) is true, so a null argument is caught here.
            if (PictureInfo.op_Equality(uniquePictureInfo, null)) {
                throw new ArgumentNullException(nameof(uniquePictureInfo));
            }

            if (tag == null) {
                throw new ArgumentNullException(nameof(tag));
            }

            SetPictureInfo(uniquePictureInfo);
            SetTag(tag);
        }
    }
}
