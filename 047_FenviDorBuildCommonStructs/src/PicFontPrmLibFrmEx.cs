/*
 * Library accessor that pairs PicFontPrm entries with PicFtId keys and provides the type labels
 * and factories for both. _idSz and GetIdSize both give 8, the byte size of a PicFtId with its
 * four 16-bit fields, so the two must change together.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// PicFontPrm的库操作类。
    /// </summary>
    internal class PicFontPrmLibFrmEx : LibFrmEx<PicFontPrm, PicFtId>
    {
        public PicFontPrmLibFrmEx()
        {
            _idSz = 8;
        }

        protected override string GetTypeName()
        {
            return "->PicFontPrm";
        }

        protected override PicFontPrm CreateObject()
        {
            return new PicFontPrm();
        }

        protected override string GetIDTypeName()
        {
            return "->PicFtId";
        }

        protected override PicFtId CreateIDObject()
        {
            return new PicFtId();
        }

        protected override UInt32 GetIdSize()
        {
            return 8;
        }
    }
}
