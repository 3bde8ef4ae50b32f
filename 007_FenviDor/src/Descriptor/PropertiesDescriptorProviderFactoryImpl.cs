/*
 * Maps each supported reference type to a property-descriptor provider and builds the map once, on
 * first use. Address and NewAddress get providers typed to their address interfaces, while the
 * library and data-sample types use Guid. GetProvider returns the shared instance as object, so
 * callers cast it to the provider type they expect.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Reference;
using FenviDor.Model.Descriptor;

namespace FenviDor.Descriptor
{
	public class PropertiesDescriptorProviderFactoryImpl : PropertiesDescriptorProviderFactory
	{
		private static Dictionary<ReferenceType, object> Init()
		{
			return new Dictionary<ReferenceType, object>
			{
				[ReferenceTypes.Address] = new CslaPropertiesDescriptorProvider<IAddressInfo>(ReferenceTypes.Address),
				[ReferenceTypes.AudioLib] = new CslaPropertiesDescriptorProvider<Guid>(ReferenceTypes.AudioLib),
				[ReferenceTypes.DataSample] = new CslaPropertiesDescriptorProvider<Guid>(ReferenceTypes.DataSample),
				[ReferenceTypes.MacroLib] = new CslaPropertiesDescriptorProvider<Guid>(ReferenceTypes.MacroLib),
				[ReferenceTypes.TextLib] = new CslaPropertiesDescriptorProvider<Guid>(ReferenceTypes.TextLib),
				[ReferenceTypes.GraphicsLib] = new CslaPropertiesDescriptorProvider<Guid>(ReferenceTypes.GraphicsLib),
                [ReferenceTypes.NewAddress] = new CslaPropertiesDescriptorProvider<INewAddress>(ReferenceTypes.NewAddress),
            };
		}
		/// <summary>
		/// Lazy defers building the map until the first GetProvider call, and its default
		/// thread-safety mode builds the map only once, even across threads.
		/// </summary>
		private static readonly Lazy<Dictionary<ReferenceType, object>> Providers = new Lazy<Dictionary<ReferenceType, object>>(Init);

		public override object GetProvider(ReferenceType referenceType)
		{
			if (referenceType == null)
			{
				throw new ArgumentNullException(nameof(referenceType));
			}
			// An unsupported type throws, with its TypeName stored in the exception's Data under
			// the key ReferenceType.
			if (!Providers.Value.ContainsKey(referenceType))
			{
				throw new InvalidOperationException("没有对应引用类型的属性描述提供器。") { Data = { { "ReferenceType", referenceType.TypeName } } };
			}
			return Providers.Value[referenceType];
		}
	}
}
