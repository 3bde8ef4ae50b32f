using System.Windows;

namespace FenviDor.View
{
    /// <summary>
    /// Defines interface which provides ways to get
    /// window position save/restore.
    /// </summary>
    public interface IWindowPositionAware
    {
        /// <summary>
        /// PropertyName names the setting under which the window position is saved and restored.
        /// </summary>
        string PropertyName { get; }
        bool IsResizable { get; }
    }
}
