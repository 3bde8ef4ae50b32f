/*
 * Returns a default-constructed TxtPrm for any source, including null, because the source argument
 * is never read.
 */
namespace TxtPrmHelpers
{
    internal static class TxtPrmExtensions
    {

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.TxtPrm CreateTxtPrm(
            this object source)
        {
            return new global::FenviDor.Build.Common.Structs.TxtPrm();
        }
    }
}
