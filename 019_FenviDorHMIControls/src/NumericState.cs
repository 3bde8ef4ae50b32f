/*
 * Table of per-DataType minimum, maximum, step and default, built once in the static constructor.
 * Static getters look an entry up and return the requested value as a double. Entries store boxed
 * values of different numeric types, and ConvertToDouble turns each one into a double. A DataType
 * with no entry makes every getter throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi;


namespace FenviDor.HMI.Controls
{
    class NumericState
    {
        #region Constructors

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so the table cannot hold two entries for one
        /// DataType.
        /// </summary>
        static NumericState()
        {
            _States = new Dictionary<DataType, NumericState>();

            // DW is capped at 9999 and DD at 99999999. The other integer entries use the full
            // range of the type they are stored as.
            _States.Add(DataType.DW, new NumericState
            {
                DefaultValue = (ushort)0,
                Increment = (ushort)1,
                Minimum = ushort.MinValue,
                Maximum = (ushort)9999
            });
            _States.Add(DataType.DD, new NumericState
            {
                DefaultValue = (uint)0,
                Increment = (uint)1,
                Minimum = uint.MinValue,
                Maximum = 99999999
            });
            _States.Add(DataType.F,
                        new NumericState
                        {
                            DefaultValue = (double)0,
                            Increment = 0.01,
                            Minimum = double.MinValue,
                            Maximum = double.MaxValue
                        });
            _States.Add(DataType.UL,
                        new NumericState
                        {
                            DefaultValue = (short)0,
                            Increment = (short)1,
                            Minimum = short.MinValue,
                            Maximum = short.MaxValue
                        });
            _States.Add(DataType.DL,
                        new NumericState
                        {
                            DefaultValue = 0,
                            Increment = 1,
                            Minimum = int.MinValue,
                            Maximum = int.MaxValue
                        });
            _States.Add(DataType.I,
                        new NumericState
                        {
                            DefaultValue = (float)0,
                            Increment = 0.01f,
                            Minimum = float.MinValue,
                            Maximum = float.MaxValue
                        });
            _States.Add(DataType.UD,
                        new NumericState
                        {
                             DefaultValue = (ushort)0,
                             Increment = (ushort)1,
                              Minimum =  ushort.MinValue,
                            Maximum = ushort.MaxValue
                        });
            _States.Add(DataType.UW,
                        new NumericState
                        {
                            DefaultValue = (uint)0,
                            Increment = (uint)1,
                            Minimum = uint.MinValue,
                            Maximum = uint.MaxValue
                        });
            // The only entry whose values are strings rather than numbers.
            _States.Add(DataType.E,
                        new NumericState
                        {
                            DefaultValue = string.Empty,
                            Increment = string.Empty,
                            Minimum = string.Empty,
                            Maximum = string.Empty
                        });
            _States.Add(DataType.ULL,
                        new NumericState
                        {
                            DefaultValue = (ulong)0,
                            Increment = (ulong)1,
                            Minimum = ulong.MinValue,
                            Maximum = ulong.MaxValue
                        });
            _States.Add(DataType.LL,
                        new NumericState
                        {
                            DefaultValue = (long)0,
                            Increment = (long)1,
                            Minimum = long.MinValue,
                            Maximum = long.MaxValue
                        });
        }

        #endregion

        #region Properties

        private static readonly Dictionary<DataType, NumericState> _States;
        /// <summary>
        /// The getters below index this dictionary directly with no existence check.
        /// </summary>
        public static Dictionary<DataType, NumericState> States { get { return _States; } }

        /// <summary>
        /// Typed as object so each entry can keep its own numeric type; it is read through
        /// ConvertToDouble.
        /// </summary>
        public Object Minimum { get; private set; }

        public Object Maximum { get; private set; }

        public Object Increment { get; private set; }

        public Object DefaultValue { get; private set; }

        #endregion

        #region Methods

        public static Double GetMinimum(DataType dataType)
        {
            return ConvertToDouble(States[dataType].Minimum);
        }

        public static Double GetMaximum(DataType dataType)
        {
            return ConvertToDouble(States[dataType].Maximum);
        }

        public static Double GetIncrement(DataType dataType)
        {
            return ConvertToDouble(States[dataType].Increment);
        }

        public static Double GetDefaultValue(DataType dataType)
        {
            return ConvertToDouble(States[dataType].DefaultValue);
        }

        /// <summary>
        /// A boxed double is unboxed directly. Anything else goes through ToString and Double.Parse
        /// in the current culture, so (ushort)9999 becomes "9999" and then 9999.0. For float and
        /// large ulong limits, the result is the double nearest the printed form, which can differ
        /// slightly from a direct cast.
        /// </summary>
        private static Double ConvertToDouble(Object value)
        {
            if (!(value is Double))
                return Double.Parse(value.ToString());
            return (Double)value;
        }

        #endregion
    }
}
