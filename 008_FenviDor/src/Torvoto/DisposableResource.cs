namespace Torvoto
{
    using System;

    /// <summary>
    ///     Base of the classes that hold resources: <see cref="Dispose()"/> runs <see cref="Dispose(bool)"/> once.
    /// </summary>
    public abstract class DisposableResource : IDisposable
    {
        ~DisposableResource()
        {
            this.Dispose(false);
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            this.IsDisposed = true;
        }
    }
}
