using System;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// Hands out the shadows of the public and basic windows of the open project.
    /// </summary>
    public interface IWindowShadowService
    {
        IWindowShadowResult GetWindowShadow(Guid windowId);

        /// <summary>Drops every shadow when the project closes (InitializationTaskForWindow).</summary>
        void Detach();
    }
}
