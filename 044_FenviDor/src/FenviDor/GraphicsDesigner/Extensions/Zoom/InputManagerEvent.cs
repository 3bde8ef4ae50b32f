namespace FenviDor.GraphicsDesigner.Extensions.Zoom
{
    using System.Windows;

    /// <summary>
    /// The weak event manager whose events reset the zoom (ZoomSettingInfo.ReceiveWeakEvent tells it apart
    /// by its type). No caller names the event it carries or adds a listener to it, so it listens to no
    /// source.
    /// </summary>
    public sealed class InputManagerEvent : WeakEventManager
    {
        protected override void StartListening(object source)
        {
        }

        protected override void StopListening(object source)
        {
        }
    }
}
