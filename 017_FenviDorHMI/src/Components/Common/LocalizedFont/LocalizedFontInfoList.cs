/*
 * Builds a list model from a stored list of localized font records. Load keeps the source list as
 * Data and adds one LocalizedFontInfo for each record, each resolved fresh and loaded from that
 * record. An empty source gives an empty model.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Common.LocalizedFont;
using FenviDor.Model;
using System;

namespace FenviDor.Hmi.Components.Common.LocalizedFont
{
    public class LocalizedFontInfoList : DataModelListBase<LocalizedFontInfoList, LocalizedFontInfo, LocalizedFontDataList>
    {
        private readonly IDependencyResolver _resolver;

        public LocalizedFontInfoList([NotNull] IDependencyResolver resolver) 
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public LocalizedFontInfoList Load([NotNull] LocalizedFontDataList dataList)
        {
            Data = dataList ?? throw new ArgumentNullException(nameof(dataList));

            // Load appends to whatever the list already holds and does not clear it first, so
            // calling it twice doubles the items.
            using (SuppressSyncData)
            {
                foreach (var data in dataList)
                {
                    Add(_resolver.Resolve<LocalizedFontInfo>().Load(data));
                }
            }

            return this;
        }
    }
}
