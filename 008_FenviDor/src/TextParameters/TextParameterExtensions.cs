/*
 * Extension on any object that ignores its receiver and returns a newly constructed, default
 * TxtPrm.
 */
using System.Runtime.CompilerServices;
namespace TextParameters
{
  internal static class TextParameterExtensions
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static FenviDor.Build.Common.Structs.TxtPrm CreateTextParameter(this object a)
    {
      return new FenviDor.Build.Common.Structs.TxtPrm();
    }
  }
}
