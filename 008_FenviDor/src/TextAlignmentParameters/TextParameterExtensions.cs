/*
 * Builds TxtPrm text parameters by setting horizontal alignment bits in _flag from a
 * FontAlignment, or returns TxtPrm.Default().
 */
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Font;

namespace TextAlignmentParameters {
  internal static class TextParameterExtensions {
    [MethodImpl(MethodImplOptions.NoInlining)] public static TxtPrm BuildTextParams(this object a, FontAlignment b) {
      TxtPrm c = new TxtPrm();
      // Center ORs in 256 and Right ORs in 512. Left and any other value leave _flag as
      // constructed.
      switch(b) {
        case FontAlignment.Left: c._flag |= 0u; break;
        case FontAlignment.Center: c._flag |= 256u; break;
        case FontAlignment.Right: c._flag |= 512u; break;
      }
      return c;
    }
    [MethodImpl(MethodImplOptions.NoInlining)] public static TxtPrm DefaultTextParams() {
      return TxtPrm.Default();
    }
  }
}
