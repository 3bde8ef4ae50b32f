/*
 * Holds a fixed version string and parses it into a new System.Version on each call.
 */
using Torvoto.Annotations;

namespace FenviDor
{
    public static class Versioning
    {
        public static readonly string Version = "10.176";

        [NotNull]
        public static System.Version GetVersion()
        {
            return new System.Version(Version);
        }
    }
}
