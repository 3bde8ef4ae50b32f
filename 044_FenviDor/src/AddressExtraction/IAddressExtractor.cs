/*
 * Declares an extractor that, given any component as an object, returns lists of its address
 * descriptors and its new-address descriptors.
 */
using System.Collections.Generic;
using ICSharpCode.WpfDesign;

namespace AddressExtraction {
	internal interface IAddressExtractor
	{
		System.Collections.Generic.IList<FenviDor.GraphicsDesigner.Operations.AddressExtractors.ComponentAddressDescriptor> ExtractAddresses(object component);
		System.Collections.Generic.IList<FenviDor.GraphicsDesigner.Operations.AddressExtractors.ComponentNewAddressDescriptor> ExtractNewAddresses(object component);
	}
}
