namespace FenviDor.Options
{
    /// <summary>
    /// Whether the designer looks for a newer version of itself by itself (at start and while it runs).
    /// </summary>
    public interface IAutoUpdateOption
    {
        bool EnableAutoUpdate { get; set; }
    }
}
