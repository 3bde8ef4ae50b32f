namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// A numbered component of a screen (a part or a group): its number, and the name and icon the outline shows.
    /// </summary>
    public interface IComponent : IHasDisplayName, IHasIconKey
    {
        int ComponentId { get; }
    }
}
