/*
 * Pairs a byte array with a ushort array and rejects null for either one in the constructor.
 * Nothing in the class reassigns the two properties after construction, but the contents of the
 * arrays can still be changed.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions {
    using System;

    using Torvoto.Annotations;

    public class ImageFontData {

        public ImageFontData([NotNull] byte[] data, [NotNull] ushort[] infos) {
            if (data == null) {
                throw new ArgumentNullException(nameof(data));
            }

            if (infos == null) {
                throw new ArgumentNullException(nameof(infos));
            }

            this.Data = data;
            this.Infos = infos;
        }

        [NotNull]
        public byte[] Data { get; private set; }

        [NotNull]
        public ushort[] Infos { get; private set; }
    }
}
