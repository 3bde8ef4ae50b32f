/*
 * Tracks a dirty flag so that OnRefreshing runs only when going from clean to dirty, and OnReset
 * only when going from dirty to clean.
 */
namespace App.DirtyTracking
{
    /// <summary>
    /// Runs a hook once when refreshed and once when reset.
    /// </summary>
    internal abstract class DirtyTrackingBase
    {
        private bool isDirty;

        protected bool GetDirty()
        {
            return isDirty;
        }

        private void SetDirty(bool value)
        {
            isDirty = value;
        }

        /// <summary>
        /// Repeated Refresh calls do nothing until Reset. The hook runs before the flag is set, so
        /// if OnRefreshing throws, the flag stays clean and the next Refresh runs it again.
        /// </summary>
        public void Refresh()
        {
            if (!this.GetDirty())
            {
                OnRefreshing();
                SetDirty(true);
            }
        }

        public void Reset()
        {
            if (this.GetDirty())
            {
                OnReset();
                SetDirty(false);
            }
        }

        #region protected method

        protected virtual void OnRefreshing()
        {
        }

        protected virtual void OnReset()
        {
        }

        #endregion
    }
}
