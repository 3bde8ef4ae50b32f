using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace FenviDor.Hmi.Controls
{
    using UInt = UInt16;

    /// <summary>
    /// Spin box for UInt16 values, 0..65535, with step 1.
    /// </summary>
    public class UShortUpDown : CommonNumericUpDown<UInt>
    {
        #region Constructors

        /// <summary>
        /// Static constructor only invoked once (per type).
        /// </summary>
        static UShortUpDown()
        {
            UpdateMetadata(typeof(UShortUpDown), 1, 0, UInt.MaxValue);
        }


        /// <summary>
        /// Main constructor.
        /// </summary>
        public UShortUpDown()
            : base(UInt.Parse, decimal.ToUInt16, (v1, v2) => (v1 < v2), (v1, v2) => (v1 > v2))
        { }

        #endregion

        #region Override

        /// <summary>
        /// Automatically increments the value based on the increment specified.
        /// </summary>
        protected override UInt IncrementValue(UInt value, UInt increment)
        {
            // The operands widen to int, so the cast is needed; it truncates, so 65535 + 1 gives
            // 0.
            return (UInt)(value + increment);
        }

        /// <summary>
        /// Automatically decrements the value based on the increment specified.
        /// </summary>
        protected override UInt DecrementValue(UInt value, UInt increment)
        {
            // 0 - 1 is -1 as an int, and the cast gives 65535.
            return (UInt)(value - increment);
        }
        #endregion
    }
}
