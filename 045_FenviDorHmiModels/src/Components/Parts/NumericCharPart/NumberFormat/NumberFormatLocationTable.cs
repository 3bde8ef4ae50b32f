/*
 * Supplies the named identity frames that mark where number-format values sit in a
 * numeric/character part's location path. Each property builds a new IdentityLocationFrame from
 * its own name on every access, so callers get a fresh object rather than a shared one. The
 * address provider and checker append these frames to a parent location when they report a search
 * result or an error. The location manager compares an incoming frame against them to decide which
 * setting a path refers to, so the names must stay matched among all of them.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat
{
	public static class NumberFormatLocationTable
	{
		/// <summary>
		/// Frame for the minimum value when it is bound to a variable address.
		/// </summary>
		[NotNull]
        public static IdentityLocationFrame NumericMinValue
		{
			get
			{
                return new IdentityLocationFrame("NumericMinValue");
			}
		}

		/// <summary>
		/// Frame for the constant minimum. The checker reports the min-not-below-max error here and
		/// at MaxValueConstant.
		/// </summary>
		[NotNull]
        public static IdentityLocationFrame MinValueConstant
		{
			get
			{
                return new IdentityLocationFrame("MinValueConstant");
			}
		}
        
        [NotNull]
        public static IdentityLocationFrame NumericMaxValue
        {
            get
            {
                return new IdentityLocationFrame("NumericMaxValue");
            }
        }

		[NotNull]
        public static IdentityLocationFrame MaxValueConstant
		{
			get
			{
                return new IdentityLocationFrame("MaxValueConstant");
			}
		}

        /// <summary>
        /// Frame for the ratio transformation's variable minimum.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ProportionMinValue
        {
            get
            {
                return new IdentityLocationFrame("ProportionMinValue");
            }
        }

		[NotNull]
        public static IdentityLocationFrame ProportionMinValueConstant
		{
			get
			{
                return new IdentityLocationFrame("ProportionMinValueConstant");
			}
		}

        [NotNull]
        public static IdentityLocationFrame ProportionMaxValue
        {
            get
            {
                return new IdentityLocationFrame("ProportionMaxValue");
            }
        }

		[NotNull]
        public static IdentityLocationFrame ProportionMaxValueConstant
		{
			get
			{
                return new IdentityLocationFrame("ProportionMaxValueConstant");
			}
		}

        /// <summary>
        /// Frame for the zoom computation's ZoomValueVariable, so its name differs from the model
        /// member's.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame GainValue
        {
            get
            {
                return new IdentityLocationFrame("GainValue");
            }
        }


        /// <summary>
        /// Frame for the zoom computation's offset variable.
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TheOffset
        {
            get
            {
                return new IdentityLocationFrame("TheOffset");
            }
        }

		[NotNull]
        public static IdentityLocationFrame LogicOperationValue
		{
			get
			{
                return new IdentityLocationFrame("LogicOperationValue");
			}
		}

		/// <summary>
		/// Input and output macro frames, used when the computation is a sub-macro.
		/// </summary>
		[NotNull]
        public static IdentityLocationFrame InputMacro
		{
			get
			{
                return new IdentityLocationFrame("InputMacro");
			}
		}

		[NotNull]
        public static IdentityLocationFrame OutputMacro
		{
			get
			{
                return new IdentityLocationFrame("OutputMacro");
			}
		}
	}
}
