/*
 * Guards the OnDispose and OnReset hooks with a disposed flag. Dispose runs OnDispose once until
 * the next Reset, and Reset runs OnReset only after a disposal.
 */
namespace ResourceBase
{
    internal abstract class ResourceBase 
    {
        private bool _isDisposed;

        protected bool IsDisposed
        {
            get { return this._isDisposed; }
            private set { this._isDisposed = value; }
        }

        public void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            this.OnDispose();
            // The flag is set after OnDispose returns, so if OnDispose throws, the object stays
            // undisposed and a later Dispose runs it again.
            this.IsDisposed = true;
        }

        public void Reset()
        {
            if (!this.IsDisposed)
            {
                return;
            }

            this.OnReset();
            this.IsDisposed = false;
        }

        protected virtual void OnDispose()
        {
        }

        protected virtual void OnReset()
        {
        }

        protected ResourceBase()
        {
        }    
    }
}
