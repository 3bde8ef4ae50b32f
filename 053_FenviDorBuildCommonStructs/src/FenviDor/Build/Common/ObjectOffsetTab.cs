using System;

namespace FenviDor.Build.Common {
    /// <summary>
    /// Named marker for an offset table; its layout is the one inherited from ReferenceList.
    /// </summary>
    [Serializable]
    public abstract partial class ObjectOffsetTab<T> : ReferenceList<T> where T : StructBase {
    }
}
