using System.Windows;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// Represents the HMI Window Resources.
    /// </summary>
    static class WindowResources
    {
        /// <summary>
        /// ComponentResourceKey ties the key to this type, so the resource is found by the type
        /// together with the "WindowBackgroundKey" id.
        /// </summary>
        public static ComponentResourceKey WindowBackgroundKey = new ComponentResourceKey(typeof(WindowResources), "WindowBackgroundKey");
    }
}
