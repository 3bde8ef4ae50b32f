/*
 * Provides a one-way frozen flag for services: Freeze switches it on, and CheckIsFrozen, which
 * derived classes call before work that must come before freezing, throws
 * InvalidOperationException once it is on.
 */
using System;

namespace FenviDor.Build.Services
{
    public abstract class FreezableService
    {
        #region Fields

        #endregion
        
        #region Ctors

        protected FreezableService()
        {
        }

        #endregion 

        #region IsFrozen
        
        /// <summary>
        /// Only Freeze sets this, through the private setter, and nothing resets it, so once true
        /// it stays true.
        /// </summary>
        public bool IsFrozen
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set;
        }
        #endregion

        #region Functions
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Freeze()
        {
            // Checking first makes a second Freeze call throw.
            CheckIsFrozen();
            IsFrozen = true;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void CheckIsFrozen()
        {
            if (IsFrozen) throw new InvalidOperationException("The instance of tyep:" + this.GetType() + " is frozen.");
        }
        #endregion
    }
}
