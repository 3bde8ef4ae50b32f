/*
 * Gives derived classes an on/off switch whose hooks run only when the state actually changes, so
 * repeated Activate or Deactivate calls do nothing.
 */
namespace ActivatableBase
{
    internal abstract class ActivatableBase
    {
        bool _isActive;
        protected bool IsActive
        {
            get { return _isActive; }
            private set { _isActive = value; }
        }

        public void Activate()
        {
            if (IsActive)
                return;
            // The hook runs before the flag flips; if it throws, the object stays inactive.
            OnActivated();
            IsActive = true;
        }

        public void Deactivate()
        {
            if (!IsActive)
                return;
            OnDeactivated();
            IsActive = false;
        }

        protected virtual void OnActivated()
        { }

        protected virtual void OnDeactivated()
        { }

        protected ActivatableBase()
        { }
    }
}
