/*
 * Names the identity location frames for a part's numeric-set properties. Each getter returns a
 * new IdentityLocationFrame with a fixed identity string on every access. Callers nest the frames
 * with AppendNew to form paths. NumericCharNumericSetChecker builds NumericalOperator,
 * RatioConversion, RatioMaxMinValue, and NumericalOperator, SubMicro, then OutputMicro or
 * InputMicro.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet
{
    using FenviDor.Locating;

    public class NumericCharNumericSetLocationTable
    {
        /// <summary>
        /// NumericCharNumericSetChecker does not use LimitValue, LogicOperator or LogicValue; it
        /// reports errors only under NumericalOperator.
        /// </summary>
        public static IdentityLocationFrame LimitValue
        {
            get
            {
                return new IdentityLocationFrame("LimitValue");
            }
        }

        public static IdentityLocationFrame NumericalOperator
        {
            get
            {
                return new IdentityLocationFrame("NumericalOperator");
            }
        }

        public static IdentityLocationFrame LogicOperator
        {
            get
            {
                return new IdentityLocationFrame("LogicOperator");
            }
        }

        public static IdentityLocationFrame LogicValue
        {
            get
            {
                return new IdentityLocationFrame("LogicValue");
            }
        }

        /// <summary>
        /// RatioConversion is the middle frame of the ratio paths, placed between NumericalOperator
        /// and one of the ratio value frames.
        /// </summary>
        public static IdentityLocationFrame RatioConversion
        {
            get
            {
                return new IdentityLocationFrame("RatioConversion");
            }
        }

        /// <summary>
        /// RatioMaxValue and RatioMinValue each name a single bound, while RatioMaxMinValue names
        /// the pair. The checker reports the max-not-above-min error against RatioMaxMinValue.
        /// </summary>
        public static IdentityLocationFrame RatioMaxValue
        {
            get
            {
                return new IdentityLocationFrame("RatioMaxValue");
            }
        }

        public static IdentityLocationFrame RatioMinValue
        {
            get
            {
                return new IdentityLocationFrame("RatioMinValue");
            }
        }

        public static IdentityLocationFrame RatioMaxMinValue
        {
            get
            {
                return new IdentityLocationFrame("RatioMaxMinValue");
            }
        }

        /// <summary>
        /// The checker appends none of Zoom, GainValue or OffsetValue to a path.
        /// </summary>
        public static IdentityLocationFrame Zoom
        {
            get
            {
                return new IdentityLocationFrame("Zoom");
            }
        }

        public static IdentityLocationFrame GainValue
        {
            get
            {
                return new IdentityLocationFrame("GainValue");
            }
        }

        public static IdentityLocationFrame OffsetValue
        {
            get
            {
                return new IdentityLocationFrame("OffsetValue");
            }
        }
        /// <summary>
        /// SubMicro groups the sub-macro settings. OutputMicro and InputMicro go below it and mark
        /// the macro references whose existence the checker tests.
        /// </summary>
        public static IdentityLocationFrame SubMicro
        {
            get
            {
                return new IdentityLocationFrame("SubMicro");
            }
        }
        public static IdentityLocationFrame OutputMicro
        {
            get
            {
                return new IdentityLocationFrame("OutputMicro");
            }
        }
        public static IdentityLocationFrame InputMicro
        {
            get
            {
                return new IdentityLocationFrame("InputMicro");
            }
        }
    }
}
