using System;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace FenviDor.Hmi.Controls
{
    using UInt = UInt32;

    /// <summary>
    /// Spin box for UInt32 values over the full range 0..UInt32.MaxValue, with step 1.
    /// </summary>
    public class UIntegerUpDown : CommonNumericUpDown<UInt>
    {
        #region Constructors

        /// <summary>
        /// Static constructor only invoked once (per type).
        /// </summary>
        static UIntegerUpDown()
        {
            UpdateMetadata(typeof(UIntegerUpDown), 1, 0, UInt.MaxValue);
        }


        /// <summary>
        /// Main constructor.
        /// </summary>
        public UIntegerUpDown() : this(UInt.Parse) { }

        /// <summary>
        /// Lets subclasses such as HexTextBox supply their own text parser.
        /// </summary>
        protected UIntegerUpDown(FromText fromText) : base(fromText, decimal.ToUInt32, (v1, v2) => (v1 < v2), (v1, v2) => (v1 > v2)) { }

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
            // Wraps below zero: 0 - 1 gives UInt32.MaxValue.
            return value - increment;
        }
        #endregion
    }
}
