using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
    /// <summary>
    /// Native translatable string. _str points to the text and _n gives its length or id, depending
    /// on _flag.
    /// </summary>
    public struct TLangStr
    {
        /// <summary>
        /// 翻译字符串的一些属性：（[in]表示输入参数，[out]表示输出参数）
        /// [in]bit7: default=1, command=0。
        /// [in]bit6: lanid=1, lanstr=0，lanid有效后约定，当lanid = all or failed 时，显示lanstr。
        /// [out]bit5: translate succeeded=0, translate failed=1。
        /// bit0: '\0' as string end flag=0, length = strlen(string). := 1, length = 0 then using explicit length 
        /// that defined by higher bit nibble +1, that’s (0-15+1)。
        /// </summary>
        public UInt16 _flag;

        /// <summary>
        /// If bit7 in _flag is string, this member indicate the string length or string id 
        /// when default string has '\0' end flags (bit0 in _flag), but it must less than or equal 32768
        /// </summary>
        public UInt16 _n;

        /// <summary>
        /// Native pointer to the string data. How it is read depends on _flag and _n.
        /// </summary>
        public IntPtr _str;
    }
}
