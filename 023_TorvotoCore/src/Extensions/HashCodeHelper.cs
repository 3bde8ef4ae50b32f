namespace Torvoto.Core.Extensions
{
    /// <summary>
    /// Combines the hash codes of the fields that an Equals compares.
    /// </summary>
    public static class HashCodeHelper
    {
        public static int Concat(params int[] hashCodes)
        {
            unchecked
            {
                int hash = 17;
                foreach (var hashCode in hashCodes)
                    hash = (hash * 397) ^ hashCode;
                return hash;
            }
        }
    }
}
