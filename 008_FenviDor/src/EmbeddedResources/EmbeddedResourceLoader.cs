namespace EmbeddedResources
{
    /// <summary>
    /// The start-up hook that the builders call before they read the program's embedded
    /// resources. The hook that would make the program's hidden resources readable is left out (nothing
    /// hidden is decoded), so it does nothing.
    /// </summary>
    internal static class EmbeddedResourceLoader
    {
        public static void EnsureHooked()
        {
        }
    }
}
