using System;
using Torvoto.Annotations;

namespace FenviDor.Locating
{
    /// <summary>
    /// A step that names a tab page of an editor; equality is that of an identity frame.
    /// </summary>
    [Serializable]
    public class TabItemLocationFrame : IdentityLocationFrame
    {
        public TabItemLocationFrame([NotNull] string id)
            : base(id)
        {
        }

        public override LocationFrame Clone()
        {
            return new TabItemLocationFrame(Id);
        }
    }
}
