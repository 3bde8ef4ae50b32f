/*
 * Holds Build as a compile-time string constant, which is copied into each caller when it is
 * compiled.
 */
namespace Startup
{
    internal static class Bootstrap
    {
        public const string Build = "11966";
    }
}
