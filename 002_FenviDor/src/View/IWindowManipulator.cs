using System.Windows;

namespace FenviDor.View
{
    /// <summary>
    /// Defines a manipulator helps to manipulate
    /// the window object.
    /// </summary>
    public interface IWindowManipulator
    {
        /// <summary>
        /// Tells something the window has been opened.
        /// </summary>
        /// <param name="window"></param>
        void OnWindowPrepared(Window window);

        /// <summary>
        /// Tells something the window has been closed.
        /// </summary>
        /// <param name="window"></param>
        void OnWindowDestroyed(Window window);
    }
}
