namespace FenviDor.HMI.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;

    /// <summary>
    /// The number spin box of the address and value editors: a double value kept between
    /// <c>Minimum</c> and <c>Maximum</c>, stepped by <c>Increment</c>.
    /// </summary>
    public class NumericUpDown : Microsoft.Windows.Controls.NumericUpDown<double>
    {
        static NumericUpDown()
        {
            IncrementProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(1d));
            MinimumProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(double.MinValue));
            MaximumProperty.OverrideMetadata(typeof(NumericUpDown), new FrameworkPropertyMetadata(double.MaxValue));
        }

        /// <summary>
        /// The data type the edited value is taken as (the bar's sector box sets Float for its angles).
        /// </summary>
        public FenviDor.Hmi.DataType DataType { get; set; }

        protected override double CoerceValue(double value)
        {
            return Math.Max(Minimum, Math.Min(Maximum, value));
        }

        protected override void OnIncrement()
        {
            Value = CoerceValue(Value + Increment);
        }

        protected override void OnDecrement()
        {
            Value = CoerceValue(Value - Increment);
        }

        protected override double ConvertTextToValue(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? CoerceValue(value) : Value;
        }

        protected override string ConvertValueToText()
        {
            return Value.ToString(FormatString, CultureInfo.CurrentCulture);
        }
    }
}
