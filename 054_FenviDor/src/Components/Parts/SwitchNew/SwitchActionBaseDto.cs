/*
 * An abstract, empty base for all switch actions, so one list can hold actions of every kind.
 */
using System.Runtime.Serialization;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts.SwitchNew
{
    /// <summary>
    /// DataContractSerializer accepts only the six derived types listed here in a
    /// SwitchActionBaseDto member, so a new action class has to be added to this list or
    /// serializing it fails.
    /// </summary>
    [DataContract(Name = "SwitchActionBase", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    [KnownType(typeof(BitSwitchActionDto))]
    [KnownType(typeof(WordSwitchActionDto))]
    [KnownType(typeof(WindowOperSwitchActionDto))]
    [KnownType(typeof(FunctionKeySwitchActionDto))]
    [KnownType(typeof(DataTransferSwitchActionDto))]
    [KnownType(typeof(RecipeTransferSwitchActionDto))]
    public abstract class SwitchActionBaseDto
    {
    }
}
