using System;

namespace Torvoto.Services
{
    /// <summary>
    /// A service that is attached to what it serves and can be detached again: Attach runs
    /// AttachCore once, Detach runs DetachCore once; subclasses hook their events there.
    /// </summary>
    public abstract class RemovableService
    {
        public bool IsAttached { get; private set; }

        public void Attach()
        {
            if (IsAttached)
            {
                throw new InvalidOperationException(GetType().Name + " is already attached.");
            }
            AttachCore();
            IsAttached = true;
        }

        public void Detach()
        {
            VerifyAttached();
            DetachCore();
            IsAttached = false;
        }

        protected virtual void AttachCore()
        {
        }

        protected virtual void DetachCore()
        {
        }

        protected void VerifyAttached()
        {
            if (!IsAttached)
            {
                throw new InvalidOperationException(GetType().Name + " is not attached.");
            }
        }
    }
}
