/*
 * Provides two shared search kinds, Address and Text, each built once by the static constructor.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Models;

namespace FenviDor.Hmi.SearchAndReplace
{
    public static class SearchTypes
    {
        [NotNull]
        public static readonly SearchType Address;
        [NotNull]
        public static readonly SearchType Text;
        /// <summary>
        /// Runs before either field is first read, so readers never see them null.
        /// </summary>
        static SearchTypes()
        {
            Address = new SearchType("Address");
            Text = new SearchType("Text");
        }
    }
}
