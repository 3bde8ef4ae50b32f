/*
 * Describes a value that is either a constant or an address, chosen by VariableType.
 */
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;

namespace FenviDor.Hmi.Components.Common
{
    public interface IVariable
    {
        VariableType VariableType { get; }
        /// <summary>
        /// Constant is typed as object, and Variable may be null, as CanBeNull marks.
        /// </summary>
        object Constant { get; }
        [CanBeNull]
        INewAddress Variable { get; }
    }
    public enum VariableType
    {
        /// <summary>
        /// Constant is zero, so a default VariableType means a constant.
        /// </summary>
        [ResourceKey("FenviDor.Models.HMI.NumberType.Constant")]
        Constant=0,
        [ResourceKey("FenviDor.Models.HMI.NumberType.Variable")]
        Variable,
    }
}
