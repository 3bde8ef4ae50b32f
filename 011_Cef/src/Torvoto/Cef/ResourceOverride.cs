namespace Torvoto.Cef
{
    /// <summary>
    /// Where a resource comes from or goes to: a host and a path on it, or a file in a local pak (zip) file.
    /// </summary>
    public class ResourceLocation
    {
        public string Host { get; set; }
        public string Path { get; set; }
        public string PakPath { get; set; }
    }

    /// <summary>
    /// Requests that match <see cref="Match"/> are answered from <see cref="Target"/>.
    /// </summary>
    public class ResourceOverride
    {
        public ResourceLocation Match { get; set; }
        public ResourceLocation Target { get; set; }
    }
}
