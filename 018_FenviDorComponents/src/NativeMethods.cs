using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;

namespace FenviDor.Components
{
    /// <summary>
    /// The native drawing calls the shape models make to find where a rotated shape lands; they go through
    /// 009's FGL.dll wrapper.
    /// </summary>
    internal static class NativeMethods
    {
        public static Rect FGLGetDstRect(Rect srcRect, DrawPrm drawPrm)
        {
            return GetDstRect.FGLGetDstRect(srcRect, drawPrm);
        }
    }
}
