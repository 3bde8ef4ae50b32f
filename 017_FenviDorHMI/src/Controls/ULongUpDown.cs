using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace FenviDor.Hmi.Controls
{
    using UInt = UInt64;

    /// <summary>
    /// Spin box for UInt64 values over the full range 0..UInt64.MaxValue, with step 1 and decimal
    /// parsing.
    /// </summary>
    public class ULongUpDown : CommonNumericUpDown<UInt>
    {
        #region Constructors

        /// <summary>
        /// Static constructor only invoked once (per type).
        /// </summary>
        static ULongUpDown()
        {
            UpdateMetadata(typeof(ULongUpDown), 1, 0, UInt.MaxValue);
        }


        /// <summary>
        /// Main constructor.
        /// </summary>
        public ULongUpDown()
            : base(UInt.Parse, decimal.ToUInt64, (v1, v2) => (v1 < v2), (v1, v2) => (v1 > v2))
        { }

        #endregion

        #region Override

        /// <summary>
        /// Automatically increments the value based on the increment specified.
        /// </summary>
        protected override UInt IncrementValue(UInt value, UInt increment)
        {
            // Unsigned addition wraps past MaxValue, e.g. MaxValue + 1 gives 0.
            return value + increment;
        }

        /// <summary>
        /// Automatically decrements the value based on the increment specified.
        /// </summary>
        protected override UInt DecrementValue(UInt value, UInt increment)
        {
            // Wraps below zero: 0 - 1 gives UInt64.MaxValue.
            return value - increment;
        }
        #endregion
    }
}
