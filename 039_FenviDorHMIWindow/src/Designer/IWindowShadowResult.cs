using System;

namespace FenviDor.HMI.Window.Designer
{
    /// <summary>
    /// A counted hold on a window shadow; disposing it releases the hold.
    /// </summary>
    public interface IWindowShadowResult : IDisposable
    {
        IWindowShadow Shadow { get; }
    }
}
