namespace Torvoto.Model
{
    using System;

    /// <summary>
    ///     A bindable model that holds resources: <see cref="Dispose"/> runs <see cref="DisposeCore"/> once.
    /// </summary>
    public class DisposableInfo : PropertyChangedBase, IDisposable
    {
        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            this.IsDisposed = true;
            this.DisposeCore();
            GC.SuppressFinalize(this);
        }

        /// <summary>Releases what the model holds (e.g. detaches its event handlers).</summary>
        protected virtual void DisposeCore()
        {
        }
    }
}
