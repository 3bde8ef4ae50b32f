/*
 * Defines the named frames that identify each word-function field in a location path.
 * SwitchWordFuncLocationManager compares the frame it dequeues against these to choose which field
 * to resolve.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun
{
    /// <summary>
    /// SwitchWordFuncLocationTable
    /// </summary>
    public class SwitchWordFuncLocationTable
    {
        /// <summary>
        /// Address
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Address
        {
            // Each getter builds a new frame from a fixed name on every read; nothing is cached or
            // shared between callers.
            get { return new IdentityLocationFrame("Address"); }
        }
        /// <summary>
        /// LogicValueAddress
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame LogicValueAddress
        {
            // Frame for the operand address of a Logic action; it resolves only when the operand
            // is a variable and the mode is not NOT.
            get { return new IdentityLocationFrame("LogicValueAddress"); }
        }
        /// <summary>
        /// ASCIIValueAddress
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ASCIIValueAddress
        {
            // Frame for the variable source address of an ASCII action.
            get { return new IdentityLocationFrame("ASCIIValueAddress"); }
        }
        /// <summary>
        /// AddSubtract
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame AddSubtract
        {
            // Frame for the step value shared by Add, Subtract, Increase and Decrease.
            get { return new IdentityLocationFrame("AddSubtract"); }
        }
        /// <summary>
        /// UpperLimit
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame UpperLimit
        {
            // Frame for the upper bound; which function types use it also depends on the loop and
            // reverse options.
            get { return new IdentityLocationFrame("UpperLimit"); }
        }
        /// <summary>
        /// LowerLimit
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame LowerLimit
        {
            get { return new IdentityLocationFrame("LowerLimit"); }
        }
        /// <summary>
        /// ConstantValue
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame ConstantValue
        {
            // Frame for the value written by a Constant action.
            get { return new IdentityLocationFrame("ConstantValue"); }
        }
    }
}
