using System;

namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// Runs the given action once, when disposed: frees the native buffers handed to the drawing
    /// library after the call that reads them.
    /// </summary>
    public sealed class CallbackOnDispose : IDisposable
    {
        private Action _callback;

        public CallbackOnDispose(Action callback)
        {
            if (callback == null) throw new ArgumentNullException("callback");
            _callback = callback;
        }

        public void Dispose()
        {
            var callback = _callback;
            _callback = null;
            callback?.Invoke();
        }
    }
}
