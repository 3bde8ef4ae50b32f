/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 characters and returns 0 for null; the
 * multiplication wraps modulo 2^32.
 */
namespace FenviDor.Macro
{
    sealed class StringHash
    {
        internal static uint ComputeStringHash(string s)
        {
            uint hashCode = 0;
            if (s != null)
            {
                hashCode = 2166136261;

                for (int i = 0; i < s.Length; i++)
                {
                    hashCode = (s[i] ^ hashCode) * 16777619;
                }
            }
            return hashCode;
        }
    }
}
