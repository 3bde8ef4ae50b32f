namespace Torvoto.Core
{
    /// <summary>
    /// A tree node whose displayed name is computed and can be refreshed (e.g. after the language changes).
    /// </summary>
    public interface ITreeNodeNameUpdate
    {
        void UpdateName();
    }
}
