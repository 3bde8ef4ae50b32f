/*
 * Declares a data contract named MacroAddressCollection that has no members.
 */
using System.Runtime.Serialization;

namespace FenviDor.Macro
{
    [DataContract(Name = "MacroAddressCollection", Namespace = DataContractConstants.Namespace)]
    public class MacroAddressCollectionDto
    {
    }
}
