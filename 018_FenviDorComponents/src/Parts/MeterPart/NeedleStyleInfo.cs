/*
 * Plain settable data holder that pairs a needle style's source string and bitmap with its short
 * descriptive text.
 */
using System.Windows.Media.Imaging;

namespace FenviDor.Components.Parts.MeterPart
{
    public class NeedleStyleInfo
    {
        public string Source { get; set; }

        /// <summary>
        ///     位图
        /// </summary>
        public BitmapSource BitmapSource { get; set; }

        /// <summary>
        ///     指针样式缩略语
        /// </summary>
        public string Statement { get; set; }
    }
}
