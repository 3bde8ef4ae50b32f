/*
 * Implements an address extractor that reports nothing: both methods ignore the component they are
 * given and return empty descriptor arrays.
 */
namespace AddressExtractorProviders
{
	using System.Collections.Generic;
	using AddressExtraction;
	using FenviDor.GraphicsDesigner;
	using FenviDor.GraphicsDesigner.Operations.AddressExtractors;

	internal class ComponentAddressProvider : IAddressExtractor
	{
		public IList<ComponentAddressDescriptor> ExtractAddresses(object component)
		{
			return new ComponentAddressDescriptor[0];
		}
		public IList<ComponentNewAddressDescriptor> ExtractNewAddresses(object component)
		{
			return new ComponentNewAddressDescriptor[0];
		}
	}
}
