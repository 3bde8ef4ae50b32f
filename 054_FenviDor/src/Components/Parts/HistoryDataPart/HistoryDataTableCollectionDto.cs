/*
 * Empty data contract registered under the HistoryDataTableCollection element name; it declares no
 * members.
 */
namespace FenviDor.Components.Parts.HistoryDataPart
{
    [System.Runtime.Serialization.DataContractAttribute(Name = "HistoryDataTableCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class HistoryDataTableCollectionDto
    {
    }
}
