/*
 * Library frame of PicFontPrm keyed by PicFtId. _idSz is 8, matching PicFtId's four 2-byte fields.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PicFontPrmLibFrmEx : LibFrmEx<PicFontPrm, PicFtId>
    {
        public PicFontPrmLibFrmEx()
        {
            _idSz = 8;
        }
    }
}
