/*
 * Exception for a typeface whose font file cannot be found. It keeps the requested family and the
 * bold and italic flags as read-only properties.
 */
using System;

namespace FenviDor.Utility
{
    [Serializable]
    public class FontNotFindException : Exception
    {
        public string FontFamliy
        {
            get;
            private set;
        }

        public bool IsBold
        {
            get;
            private set;
        }

        public bool IsItalic
        {
            get;
            private set;
        }

        /// <summary>
        /// The message names the family and adds " bold" or " italic" only for the flags that are
        /// set.
        /// </summary>
        public FontNotFindException(string fontFamliy, bool isBold, bool isItalic)
            : base("没有找到：" + fontFamliy + (isBold ? " bold" : "") + (isItalic ? " italic" : "") + " 的字体文件。")
        {
            this.FontFamliy = fontFamliy;
            this.IsBold = isBold;
            this.IsItalic = isItalic;
        }

        /// <summary>
        /// Serialization constructor used when the exception is deserialized; it passes info and
        /// context to Exception.
        /// </summary>
        protected FontNotFindException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

    }
}
