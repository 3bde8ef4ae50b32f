/*
 * Provides two shared SearchType instances, Address and Text, each created once on first use of
 * the class.
 */
using Torvoto.Annotations;

namespace FenviDor.Hmi.SearchAndReplace
{
    public static class SearchTypes
    {
        [NotNull]
        public static readonly SearchType Address;

        [NotNull]
        public static readonly SearchType Text;

        /// <summary>
        /// The fields are readonly, so these are their only assignments.
        /// </summary>
        static SearchTypes()
        {
            Address = new SearchType("Address");
            Text = new SearchType("Text");
        }
    }
}
