/*
 * Empty data contract with no members, so it serializes as an element without content.
 */
namespace FenviDor.HMIWizard
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract(Name = "InternetPLCCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class InternetPLCCollectionDto
    {
    }
}
