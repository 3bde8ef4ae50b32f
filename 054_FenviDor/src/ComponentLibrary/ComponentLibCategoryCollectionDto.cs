/*
 * Declares a data contract type with no data members, so only its contract name and namespace
 * appear when it is serialized.
 */
using System.Runtime.Serialization;

namespace FenviDor.ComponentLibrary
{
	[DataContract(Name = "ComponentLibCategoryCollection", Namespace = "http://schemas.torvoto.com/fs/model/1")]
	public class ComponentLibCategoryCollectionDto
	{
		public ComponentLibCategoryCollectionDto() { }
	}
}
