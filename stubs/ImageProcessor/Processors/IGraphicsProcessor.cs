// Stand-in for ImageProcessor's processor contract (the library is not served): what a processor run by
// SupportedImageFormat.ApplyProcessor implements.
using System.Collections.Generic;
using System.Drawing;

namespace ImageProcessor.Processors
{
    public interface IGraphicsProcessor
    {
        object DynamicParameter { get; set; }

        Dictionary<string, string> Settings { get; set; }

        Image ProcessImage(ImageFactory factory);
    }
}
