/*
 * Declares a cdecl P/Invoke into FGL.dll for one character. The font file name is passed as an
 * ANSI string and the TFont struct by reference. The native side hands back a buffer pointer, and
 * optionally fills a caller-sized ushort array.
 */
using System;
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    static class TextNativeMethods
    {
        // 装载一个字符的字体信息 返回值：成功 true，错误 false
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int FGLLoadFontInfo4Char(            // 装载一个字符的字体信息
            [MarshalAs(UnmanagedType.LPStr)] string fontFile,	// 字体文件名称
            UInt16 c,			// 字符，可以是字母，也可以是unicode
            ref TFont ft,		// 字体属性
            out IntPtr buf,		// 返回字模的地址
            [Out, Optional, MarshalAs(UnmanagedType.LPArray)] UInt16[] infs	// 返回的字模信息，依次为 
            // 宽，高，字模大小，字模矩阵宽度，字模矩阵高度
        );
    }
}
