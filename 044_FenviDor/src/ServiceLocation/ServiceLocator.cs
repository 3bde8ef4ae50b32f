namespace ServiceLocation
{
    using System;
	using System.Collections.Generic;
    using AddressExtraction;
    using AddressExtractorProviders;
    using Services;

    internal abstract class ServiceLocator
    {
        /// <summary>
        /// Each of the six type keys gets its own Lazy, so each creates a separate
        /// ComponentAddressProvider on first use; types sharing a provider class do not share an
        /// instance. The trend chart, XY chart, data block, alarm display and history display keep
        /// their addresses on a multi-copy; the one key still read from a metadata token names a
        /// type this module references (System.AsyncCallback in this build), never a component.
        /// A duplicate type here makes the static initializer throw.
        /// </summary>
        static readonly Dictionary<Type, Lazy<IAddressExtractor>> CurrentMap = new Dictionary<Type, Lazy<IAddressExtractor>>()
        {
            {typeof(FenviDor.Components.Parts.TrendChartPart.TrendChartInfo),new Lazy<IAddressExtractor>(()=>new ComponentAddressProvider())},
            {typeof(FenviDor.Components.Parts.XYChartPart.XYChartInfo),new Lazy<IAddressExtractor>(()=>new ComponentAddressProvider())},
            {typeof(FenviDor.Components.Parts.DataBlockPart.DataBlockInfo),new Lazy<IAddressExtractor>(()=>new ComponentAddressProvider())},
            {ToSystemType(ResolveTypeHandle(16777556)),new Lazy<IAddressExtractor>(()=>new ComponentAddressProvider())},
            {typeof(FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventInfo),new Lazy<IAddressExtractor>(()=>new ComponentAddressProvider())},
            {typeof(FenviDor.Components.Parts.HistoryDataPart.HistoryDataInfo),new Lazy<IAddressExtractor>(()=>new ComponentAddressProvider())},
        };

        static readonly Lazy<IAddressExtractor> Default = new Lazy<IAddressExtractor>(()=>new SpecialService());

        /// <summary>
        /// A null type throws ArgumentNullException from TryGetValue.
        /// </summary>
        public static IAddressExtractor Resolve(Type type)
        {
            Lazy<IAddressExtractor> value;
            // A type not in the map, including a subtype of a listed type, falls back to the
            // shared default extractor.
            return CurrentMap.TryGetValue(type, out value) ? value.Value : Default.Value;
        }

        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            return MetadataResolver.GetTypeHandleFromToken(token);
        }

        internal static Type ToSystemType(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }
    }
}
