/*
 * Marks a function argument as a parameter or a return value; the @ in @return is needed because
 * return is a C# keyword.
 */
namespace FenviDor.Macro
{
    public enum ArgumentType
    {
        Parameter,

        ReturnValue,

        /// <summary>A parameter of the function (element name Parameters in InputHelper.cfg).</summary>
        Parameters,

        /// <summary>The return value (element name return in InputHelper.cfg).</summary>
        @return
    }
}
